/*
 * Works as a picture lock. Each target uses spriteArray at its own index, starts on the first
 * sprite, and steps to the next sprite when clicked. The door joins the targets' sprite indices
 * and compares the result with correctKey.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFrame;
namespace GameContent
{
    public class PicDoor_Each : AbstractPuzzleSolved
    {
        public List<GameObject> tars;
        public Pics[] spriteArray;

        public string correctKey;

        string nowKey = string.Empty;

        void Start()
        {
            foreach(var v in tars)
            {
                v.AddClickUp(ClickTar);
                v.GetComponent<SpriteRenderer>().sprite = spriteArray[tars.IndexOf(v)].s[0];
            }
            
        }

        void ClickTar(GameObject go)
        {
            var ss = spriteArray[tars.IndexOf(go)].s;
            var num = ss.IndexOf(go.GetComponent<SpriteRenderer>().sprite);
            // Next index with wrap, so with 3 sprites, index 2 goes back to 0.
            num = num + 1 > ss.Count - 1 ? 0 : num + 1;
            go.GetComponent<SpriteRenderer>().sprite = ss[num];

            Check();
        }

        void Check()
        {

            // Until the required steps are done, clicks still change pictures but never solve.
            if (stepsNeed.Count > 0)
            {
                foreach (var v in stepsNeed)
                {
                    if (!Steps.CheckStep(v))
                        return;
                }
            }
            nowKey = string.Empty;
            for (int i = 0; i < tars.Count; i++)
            {
                // Indices are joined without separators, so three targets at 1, 0, 2 give "102".
                nowKey += spriteArray[i].s.IndexOf(tars[i].GetComponent<SpriteRenderer>().sprite);
            }
            if (nowKey == correctKey)
            {

                PuzzleSolve();
            }
            Debug.Log(nowKey);
            
            
        }

    }

    [System.Serializable]
    public class Pics
    {
        public List<Sprite> s;
    }


}
