/*
 * Works as a pickable item. A press, or a wait of autoPickupTime seconds when that is positive,
 * gives the tool to the UI, records it as a step, solves the puzzle, hides the object and saves.
 * The pickup is refused while any stepNeedPick step is incomplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFrame;

namespace GameContent {
    [RequireComponent(typeof(Collider2D))]
    public class PickUpTool : AbstractPuzzleSolved, IClickable
    {
        public string toolName;
        public List<string> stepNeedPick;
        public float autoPickupTime;
        public int useTime = 1;
        void Start()
        {
            gameObject.layer = LayerMask.NameToLayer("Clickable");

            if (autoPickupTime>0)
            {
                StartCoroutine(AutoPick());
            }

            au= SoundsManager.instance.Pick;

            
        }

        System.Collections.IEnumerator AutoPick()
        {
            yield return new WaitForSeconds(autoPickupTime);

            // The automatic pickup goes through the same checks, so it is skipped if the steps are
            // incomplete at that moment, and it is not retried.
            PressDown(Vector3.zero);
        }

        public void PressDown(Vector3 inputPosition)
        {
            Debug.Log("pick");
            if (stepNeedPick.Count > 0)
            {
                foreach (var v in stepNeedPick)
                {
                    if (!Steps.CheckStep(v))
                        return;
                }
                Debug.Log("pick2");
            }
            // An empty toolName falls back to the object's name for both the tool and the step.
            if (toolName!=string.Empty)
            {
                UIManager.InitTool(toolName, useTime, transform.position);
                    Steps.AddStep(toolName);
            }
            else
            {
                UIManager.InitTool(name, useTime, transform.position);
                    Steps.AddStep(name);
            }

            

            PuzzleSolve();

            gameObject.SetActive(false);

            // Stores -6 under the object's name, the same value Put saves for objects it hides.
            PlayerPrefs.SetInt(gameObject.name, -6);
            GameSave.instance.SaveTools();
        }

        public void Pressing(Vector3 inputPosition)
        {

        }

        public void PressUp(Vector3 inputPosition)
        {

        }
    }
}
