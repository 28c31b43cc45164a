/*
 * Moves the object by distance along X when isX is set, or along Y otherwise, with DOTween, and
 * calls PuzzleSolve when the move tween is killed. The move starts in Start when needClick is
 * false, or on press when it is true. The offset is added to the current position each time, so x
 * = 2 with distance 1.5 ends at 3.5, and a later press would start from there.
 */
using DG.Tweening;
using UnityEngine;

namespace GameContent
{
    public class AutoMove : GameFrame.AbstractPuzzleSolved, GameFrame.IClickable
    {
        public bool needClick;
        public float time = 0.2f;
        public int times = 1;
        public float distance;
        public LoopType loopType;
        public bool onlyOnce = true;
        public bool isX;

        public void PressDown( Vector3 inputPosition )
        {
            // Objects that move on their own from Start ignore presses.
            if ( needClick == false )
                return;
            if ( isX )
            {
                transform.DOMoveX( transform.position.x + distance, time )
                    .SetLoops( times, loopType )
                    .OnKill( PuzzleSolve );
            }
            else
            {
                transform.DOMoveY( transform.position.y + distance, time )
                    .SetLoops( times, loopType )
                    .OnKill( PuzzleSolve );
            }

            // Turning off the Collider2D after the first press stops a second move from being
            // stacked on top.
            if ( onlyOnce )
                GetComponent<Collider2D>().enabled = false;
        }
        public void Pressing( Vector3 inputPosition )
        {
        }

        public void PressUp( Vector3 inputPosition )
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            if ( needClick == false )
            {
                if ( isX )
                {
                    transform.DOMoveX( transform.position.x + distance, time )
                    .SetLoops( times, loopType )
                    .OnKill( PuzzleSolve );
                }
                else
                {
                    transform.DOMoveY( transform.position.y + distance, time )
                    .SetLoops( times, loopType )
                    .OnKill( PuzzleSolve );
                }
            }
        }
    }

}
