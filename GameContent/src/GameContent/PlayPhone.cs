/*
 * A rotation puzzle. Pressing on a Player-tagged object starts a drag that turns this object by
 * the angle the pointer sweeps around canZhao. Each release is checked against the next entry of
 * correctAngles. The object then tweens back to zero rotation, and input is ignored until that
 * tween is killed. When every angle has been matched in order without a miss, PuzzleSolve runs.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameFrame;

namespace GameContent{
    public class PlayPhone : AbstractPuzzleSolved
    {
        private Camera cam;
        private bool dotweening, chose, failed;
        public Transform canZhao;
        private float rawAngle;
        public List<int> correctAngles;
        private int index;
        void OnEnable()
        {
            index = 0;
            failed = false;
        }
        void Update()
        {
            if(dotweening)
            {
                return;
            }
            if(cam==null)
            {
                cam = GameController.gameController.cam;
            }
            if (Input.GetMouseButtonDown(0))
            {
                Transform tr = GameController.ShootRay();
                if(tr!=null &&tr.CompareTag("Player"))
                {
                    chose = true;
                    rawAngle = Rotation2D.CalculateAngle(Vector2.right, canZhao.position, cam.ScreenToWorldPoint(Input.mousePosition));
                }
            }else if(Input.GetMouseButtonUp(0)&&chose)
            {
                // Angles are compared the shortest way round, so -30 and 330 agree. A miss, or a
                // release past the list, fails the puzzle until OnEnable resets it.
                if(index >= correctAngles.Count || Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.z,correctAngles[index]))>10)
                {
                    failed = true;
                    Debug.Log("failed");
                }else
                {
                    index++;
                }
                chose = false;
                dotweening = true;
                transform.DORotate(Vector3.zero, 0.2f, RotateMode.Fast).OnKill(()=> {
                    dotweening = false;
                    
                });
                Debug.Log(transform.rotation.eulerAngles.z);
                // With correctAngles {90, 270}, releasing near 90 and then near 270 brings index
                // to 2 and solves on the second release; after a miss, failed stays set, so later
                // matches still advance index but never solve.
                if (!failed && index>= correctAngles.Count)
                {
                    PuzzleSolve();
                }
            }
            if(chose)
            {
                // Rotation is the pointer's current angle around canZhao minus its angle at press:
                // press at 30 degrees and drag to 120, and z becomes 90.
                transform.rotation = Quaternion.Euler(0, 0, Rotation2D.CalculateAngle(Vector2.right, canZhao.position, cam.ScreenToWorldPoint(Input.mousePosition)) - rawAngle);
            }
        }
    }
}
