/*
 * Holds what a puzzle does once it is solved. PuzzleSolve plays the optional clip, records
 * stepsAdd as a progress step, and shows or hides the listed objects. It saves that visibility, so
 * views loaded later come back the same way.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameFrame
{
    // Base of the puzzles: what happens once one is solved. The subclasses check stepsNeed.
    public abstract class AbstractPuzzleSolved : MonoBehaviour
    {
        public List<string> stepsNeed = new List<string>();
        public string stepsAdd = string.Empty;
        public List<GameObject> showTars = new List<GameObject>();
        public List<GameObject> hideTars = new List<GameObject>();
        /// <summary>
        /// Stays null unless a subclass sets it, and then no sound plays on solve.
        /// </summary>
        protected AudioClip au;

        public void PuzzleSolve()
        {
            if (au != null)
            {
                SoundsManager.PlaySound(au);
            }
            if (!string.IsNullOrEmpty(stepsAdd))
            {
                Steps.AddStep(stepsAdd);
            }
            // 6 and -6 under the names keep them shown / hidden (GameSave.OpenHideObjs).
            foreach (var g in showTars)
            {
                if (g != null)
                {
                    g.SetActive(true);
                    // The mark is keyed by the object's name, so objects that share a name also
                    // share the mark.
                    PlayerPrefs.SetInt(g.name, 6);
                }
            }
            foreach (var g in hideTars)
            {
                if (g != null)
                {
                    g.SetActive(false);
                    PlayerPrefs.SetInt(g.name, -6);
                }
            }
        }
    }
}
