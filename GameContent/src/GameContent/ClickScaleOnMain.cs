/*
 * On release, every entry in stepsNeed must pass Steps.CheckStep and, if toolName is not empty,
 * the current tool must be in it. Then showTar is shown, through the tool's UseTool callback when
 * a tool is needed or directly otherwise. ShowTars pops scaleTar out from this object's position
 * back to its own place while growing it from zero. stepsAdd is recorded after any release that
 * passes the checks, without waiting for the callback.
 */
using DG.Tweening;
using GameFrame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameContent
{
    public class ClickScaleOnMain : MonoBehaviour, IClickable
    {
        public List<string> toolName;
        public List<string> stepsNeed;
        public string stepsAdd;
        public GameObject showTar;
        public Transform scaleTar;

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
            if ( stepsNeed.Count > 0 )
            {
                foreach ( var item in stepsNeed )
                {
                    if ( Steps.CheckStep( item ) == false )
                        return;
                }
            }
            if ( toolName.Count > 0 )
            {
                if ( toolName.Contains( UIManager.instance.GetCurrentToolName() ) == false )
                    return;

                // ShowTars is passed as a callback here rather than called, so it runs only when
                // UseTool invokes it.
                UIManager.instance.choosingTool.GetComponent<ClickOnTools>().UseTool( transform.position, Vector3.zero, ShowTars, null );
            }
            else
            {
                ShowTars();
            }

            if ( stepsAdd != string.Empty )
            {
                Steps.AddStep( stepsAdd );
            }
        }

        protected void ShowTars()
        {
            showTar.gameObject.SetActive( true );

            if ( scaleTar != null )
            {
                // Kills earlier tweens first, whose OnKill puts scaleTar back, so a second tap
                // cannot leave scale or position half-finished.
                scaleTar.DOKill();
                // The local position is saved before scaleTar jumps to this object's world
                // position; the tween then carries it from the tapped spot back to where it sat in
                // the layout.
                Vector3 localRawPos = scaleTar.localPosition;
                scaleTar.position = transform.position;
                Vector3 rawScale = scaleTar.localScale;
                scaleTar.localScale = Vector3.zero;
                scaleTar.DOLocalMove( localRawPos, 0.3f );
                scaleTar.DOScale( rawScale, 0.3f ).OnKill( () => {
                    // Restores the saved position and scale even if the tweens are cut short.
                    scaleTar.localPosition = localRawPos;
                    scaleTar.localScale = rawScale;
                } );
            }
        }
    }
}
