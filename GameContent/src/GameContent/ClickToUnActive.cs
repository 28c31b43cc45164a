/*
 * On release, hides hideTar, or this object when hideTar is null, either at once or after
 * scaleToSmallTar has shrunk to zero.
 */
using DG.Tweening;
using UnityEngine;
using GameFrame;

namespace GameContent
{
    public class ClickToUnActive : MonoBehaviour, IClickable
    {
        public GameObject hideTar;
        public Transform scaleToSmallTar;
        public void PressDown( Vector3 inputPosition )
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            gameObject.layer = LayerMask.NameToLayer( "Clickable" );
        }

        public void Pressing( Vector3 inputPosition )
        {
        }

        public void PressUp( Vector3 inputPosition )
        {
            // The target is captured before the tween starts, so it is fixed for that release.
            GameObject hide = hideTar == null ? gameObject : hideTar;
            if (scaleToSmallTar != null)
            {
                // Deactivation sits in OnKill, so it also happens if the shrink tween is killed
                // early.
                scaleToSmallTar.DOScale( 0, 0.3f ).OnKill( () => { hide.SetActive( false ); } );
            }
            else
            {
                hide.SetActive( false );
            }
        }
    }
}
