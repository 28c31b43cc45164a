/*
 * Scales the object toward tarScale and back in a yoyo DOTween loop, started in Start unless
 * needClick is set, in which case each press starts it.
 */
using UnityEngine;
using DG.Tweening;
using GameFrame;

namespace GameContent
{
    public class AuToScale : MonoBehaviour, IClickable
    {
        public Vector3 tarScale;
        public bool needClick;
        public float time = 0.2f;
        /// <summary>
        /// In DOTween, -1 loops forever; with Yoyo each pair of loops returns to the starting
        /// scale.
        /// </summary>
        public int times = -1;

        public void PressDown( Vector3 inputPosition )
        {
            if (needClick)
            {
                transform.DOScale( tarScale, time ).SetLoops( times, DG.Tweening.LoopType.Yoyo );
            }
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
                transform.DOScale( tarScale, time ).SetLoops( times, DG.Tweening.LoopType.Yoyo );
            }
        }
    }
}
