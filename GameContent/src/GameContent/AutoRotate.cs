/*
 * Rotates the object to rotateAngle degrees about Z with DOTween, once in Start or on each press
 * when needClick is set; Rotate holds the tween setup used by both paths.
 */
using DG.Tweening;
using UnityEngine;
using GameFrame;

namespace GameContent
{
    public class AutoRotate : MonoBehaviour, IClickable
    {
        public bool needClick;
        public float time = 0.2f;
        public float rotateAngle;
        public int loopTime;
        public LoopType loopType;
        public Ease ease = Ease.OutQuad;


        // Start is called before the first frame update
        void Start()
        {
            if ( needClick == false )
            {
                Rotate();
            }
        }
        
        void Rotate()
        {
            // DORotate targets an absolute Z angle, so a repeat press aims at the same angle
            // rather than adding rotateAngle again.
            transform.DORotate( new Vector3( 0, 0, rotateAngle ), time ).SetLoops( loopTime, loopType ).SetEase( ease );
        }

        public void PressDown( Vector3 inputPosition )
        {
            if ( needClick )
            {
                Rotate();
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
