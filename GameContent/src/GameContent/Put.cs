/*
 * Marks a place where something is put. A press is allowed only while the game is free, the
 * required steps are done, and, when useNames is set, the chosen tool's name is in it. The press
 * then starts a two-stage show/hide sequence and afterwards solves the puzzle. With a tool, the
 * sequence starts from UseTool's callback. The game is marked busy for the whole sequence and
 * freed at its end or when the object is disabled.
 */
using DG.Tweening;
using GameFrame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameContent
{
    public class Put : AbstractPuzzleSolved, IClickable
    {
        public List<string> useNames;
        public Vector3 toolRotation;
        

        public bool saveShowsHides = true;
        public bool onlyOnce = true;

        public Sprite flySprite;

        public float time=0.4f;
        public List<GameObject>  firstShow;
        public List<GameObject>  firstHide;
        public List<GameObject>  secondShow;
        public List<GameObject>  secondHide;


        
        void Start()
        {
            gameObject.layer = LayerMask.NameToLayer("Clickable");
        }

        public void PressDown(Vector3 inputPosition)
        {
            if (!GameController.gameController.isFree)
            {
                return;
            }
            if (stepsNeed.Count>0)
            {
                foreach (var v in stepsNeed)
                {
                    if (!Steps.CheckStep(v))
                        return;
                }
            }

            if (useNames.Count>0)
            {
                if (!useNames.Contains(UIManager.instance.GetCurrentToolName()))
                {
                    return;
                }
            }

            // Disabling the collider stops later presses, and 5 under the name marks it as used.
            if (onlyOnce)
            {
                GetComponent<Collider2D>().enabled = false;
                PlayerPrefs.SetInt(name, 5);
            }
            if (saveShowsHides)
            {
                // Saved before the sequence runs: 6 for objects that will be shown and -6 for
                // hidden ones, keyed by object name.
                SaveGos(firstShow, 6);
                SaveGos(firstHide,- 6);
                SaveGos(secondShow, 6);
                SaveGos(secondHide,- 6);
            }

            if (useNames.Count > 0)
            {
                GameController.SetBussy();
                // The sequence starts only when UseTool calls back.
                UIManager.instance.choosingTool.GetComponent<ClickOnTools>().UseTool(inputPosition, toolRotation, () =>
                 {
                     StartCoroutine(ShowHide());
                 },flySprite);
            }
            else
            {
                GameController.SetBussy();
                StartCoroutine(ShowHide());
            }
        }

        IEnumerator ShowHide()
        {
            ShowGos(firstShow);
            HideGos(firstHide);

            // Each stage waits time seconds, the same length as the fades, so at 0.4 the sequence
            // takes 0.8 s before SetFree and PuzzleSolve.
            yield return new WaitForSeconds(time);

            ShowGos(secondShow);
            HideGos(secondHide);

            yield return new WaitForSeconds(time);
            GameController.SetFree();
            PuzzleSolve();
        }

        void SaveGos(List<GameObject> gos,int v)
        {
            foreach(var g in gos)
            {
                PlayerPrefs.SetInt(g.name, v);
            }
        }

        void ShowGos(List<GameObject> gos)
        {
            foreach (var g in gos)
            {
                if (g != null)
                {
                    g.SetActive(true);
                    var spr = g.GetComponent<SpriteRenderer>();
                    if (spr!=null)
                    {
                        // An object without a SpriteRenderer just appears; the fade starts from
                        // the sprite's current alpha.
                        spr.DOFade(1, time);
                    }
                }
            }
        }

        void HideGos(List<GameObject> gos)
        {
            foreach (var g in gos)
            {
                if (g != null)
                {
                    var spr = g.GetComponent<SpriteRenderer>();
                    if (spr != null)
                    {
                        // Deactivation waits until the fade ends or is killed.
                        spr.DOFade(0, time).OnKill(() =>
                          {
                              g.SetActive(false);
                          });

                    }
                    else
                    {
                        g.SetActive(false);
                    }
                    
                }
            }
        }

        private void OnDisable()
        {
            // Disabling stops the coroutine, so this frees the game in place of ShowHide.
            GameController.SetFree();
        }

        public void Pressing(Vector3 inputPosition)
        {
           
        }

        public void PressUp(Vector3 inputPosition)
        {
            
        }
    }
}
