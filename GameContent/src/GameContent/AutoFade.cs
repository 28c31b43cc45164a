/*
 * Tweens the SpriteRenderer color from rawColor to tarColor, either in Start or, when needClick is
 * set, on each press, and calls PuzzleSolve when that tween is killed. With onlyOnce, a press also
 * turns off the Collider2D and stores a PlayerPrefs int under the object's name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameContent
{
    public class AutoFade : GameFrame.AbstractPuzzleSolved, GameFrame.IClickable
    {
        public Color rawColor;
        public Color tarColor;
        public bool needClick;
        public bool onlyOnce;
        public float fadeTime = 0.4f;
        public Ease ease;
        /// <summary>
        /// At -1 the loop never completes, so PuzzleSolve in OnKill runs only if the tween is
        /// killed some other way.
        /// </summary>
        public int loopTime = -1;
        public LoopType loopType;

        // Start is called before the first frame update
        void Start()
        {
            SpriteRenderer spriteR = GetComponent<SpriteRenderer>();
            if ( needClick == false )
            {
                spriteR.color = rawColor;
                spriteR.DOColor( tarColor, fadeTime ).SetLoops( loopTime, loopType ).SetEase( ease ).OnKill( PuzzleSolve );
                Debug.Log( "fade" );
            }
        }
        public void PressDown( Vector3 inputPosition )
        {
            SpriteRenderer spriteR = GetComponent<SpriteRenderer>();
            Collider2D coll2d = GetComponent<Collider2D>();
            if ( needClick == true )
            {
                spriteR.color = rawColor;
                spriteR.DOColor( tarColor, fadeTime ).SetLoops( loopTime, loopType ).SetEase( ease ).OnKill( PuzzleSolve );

                // Without a Collider2D, the onlyOnce lock and its PlayerPrefs entry are both
                // skipped.
                if ( onlyOnce && coll2d != null )
                {
                    coll2d.enabled = false;
                    PlayerPrefs.SetInt( name , 5 );
                }
            }

        }

        public void Pressing( Vector3 inputPosition )
        {
        }

        public void PressUp( Vector3 inputPosition )
        {
        }
    }
}
