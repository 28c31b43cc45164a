/*
 * On release, the current tool must be in useName (when that list is not empty) and stepNeed must
 * pass Steps.CheckStep. Then showTar is activated and scaleTar grows from zero to unit scale.
 * showTar is added to GameController's deleteList each time it is shown this way.
 */
using DG.Tweening;
using GameFrame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameContent
{
    [RequireComponent( typeof( Collider2D ) )]
    public class ClickToScale : MonoBehaviour, IClickable
    {
        public List<string> useName;
        public List<string> stepNeed;
        public GameObject showTar;
        public GameObject scaleTar;

        // Start is called before the first frame update
        void Start()
        {
            gameObject.layer = LayerMask.NameToLayer( "Clickable" );
        }

        public void PressDown( Vector3 inputPosition )
        {
        }

        public void Pressing( Vector3 inputPosition )
        {
        }

        public void PressUp( Vector3 inputPosition )
        {
            if (useName.Count > 0 )
            {
                if ( useName.Contains( UIManager.instance.GetCurrentToolName() ) == false )
                    return;
            }
            if (stepNeed.Count > 0 )
            {
                if ( Steps.CheckStep( stepNeed ) == false )
                    return;
            }
            // An already active showTar is left alone, so repeat taps neither add it to deleteList
            // again nor restart the pop.
            if (showTar.activeInHierarchy == false )
            {
                GameController.gameController.deleteList.Add( showTar );
                showTar.SetActive( true );
                if ( scaleTar != null )
                {
                    scaleTar.transform.localScale = Vector3.zero;
                    // OnKill sets the final unit scale even if the tween is cut short.
                    scaleTar.transform.DOScale( Vector3.one, 0.3f ).OnKill( () => { scaleTar.transform.localScale = Vector3.one; } );
                }
            }
        }
    }
}
