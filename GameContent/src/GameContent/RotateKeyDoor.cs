/*
 * Works as a dial lock. Each dial in gos turns by rotateAngle when its controller, or the dial
 * itself if there are no controllers, is pressed. After each turn, the z angles are read into
 * nowKeys and compared with correctKeys within x degrees. On a match with the required steps done,
 * the controllers are locked unless finishCanRotate is set, "Solved" is saved, and PuzzleSolve
 * runs. A saved solve sets the dials to the correct angles and adds no handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFrame;
using DG.Tweening;
namespace GameContent
{
    public class RotateKeyDoor : AbstractPuzzleSolved
    {
        [Tooltip ("旋转的角度")]
        [SerializeField]
        public float rotateAngle;
        public List<GameObject> gos;
        public List<GameObject> controlers;
        public float[] correctKeys;
        [HideInInspector]
        public float[] nowKeys;

        public List<GameObject> CloseTars;
        public List<GameObject> OpenTars;

        /// <summary>
        /// Tolerance in degrees allowed for each dial.
        /// </summary>
        public float x=1;

        public bool finishCanRotate;
        

        void Start()
        {
            if (PlayerPrefs.GetString(name) == "Solved")
            {
                for (int i = 0; i < gos.Count; i++)
                {
                    gos[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, correctKeys[i]));
                }
            }
            else
            {
                // Controller i turns dial i, so gos needs an entry for each controller.
                var cons = controlers.Count > 0 ? controlers : gos;
                for (int i = 0; i < cons.Count; i++)
                {
                    ClickToRotate.AddClickToRotate(cons[i], rotateAngle, this, gos[i].transform);
                }
                // nowKeys is created only when the door is unsolved, which is the only case with
                // handlers that call UpdateNowKeys.
                nowKeys = new float[correctKeys.Length];
            }
        }

        public void UpdateNowKeys()
        {
            SoundsManager.PlaySound_Key();

            // Reads one dial per correct key; a dial at 270 matches a key of -90, since DeltaAngle
            // is 0.
            for (int i = 0; i < nowKeys.Length; i++)
            {
                nowKeys[i] = gos[i].transform.rotation.eulerAngles.z;
            }
            OpenDoor();
        }

        bool EqualFloat(float[] a, float[] b, float x)
        {
            if (a.Length != b.Length)
                return false;

            for (int i = 0; i < a.Length; i++)
            {
                // Angles are compared the shortest way round, so 0, 360 and 359.9 agree.
                if (Mathf.Abs(Mathf.DeltaAngle(a[i], b[i])) > x)
                {
                    return false;
                }
            }

            return true;
        }

        void OpenDoor()
        {
            if (stepsNeed.Count > 0)
            {
                if (!Steps.CheckStep(stepsNeed))
                    return;
            }

            if (correctKeys.Length>0)
            {
                if (!EqualFloat(correctKeys, nowKeys, x))
                {
                    // When the dials can still turn after a solve, moving off the code removes the
                    // step that the solve added.
                    if (finishCanRotate)
                    {
                        if (stepsAdd != string.Empty)
                        {
                            Steps.RemoveSteps(stepsAdd);
                        }
                    }
                    return;
                }
            }


            // Locks the click handlers, on the controllers when there are any, else on the dials.
            if (!finishCanRotate)
            {
                var cons = controlers.Count > 0 ? controlers : gos;
                for (int i = 0; i < cons.Count; i++)
                {
                    ClickToRotate v = cons[i].GetComponent<ClickToRotate>();
                    if (v!=null)
                    {
                        v.finish = true;
                    }
                }
            }



            PlayerPrefs.SetString(name,"Solved");

            PuzzleSolve();

        }

        
    }
}
