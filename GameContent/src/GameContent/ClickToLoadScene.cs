/*
 * On release, acts only if GameController's clickTrans is this object. It checks the required
 * steps, records stepsAdd, and then loads a prefab by folderPath and assetName as either the main
 * view or a secondary view. LoadMain clears both main and secondary content first. LoadSecondary
 * clears only secondary content, then hides the mains and shows the back-to-main button. Both
 * loaders are static and use no state from the component.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameFrame;

namespace GameContent
{
    [RequireComponent( typeof(Collider2D) )]
    public class ClickToLoadScene : MonoBehaviour, IClickable
    {
        public string stepsAdd;
        public List<string> stepsNeed;
        public string folderPath;
        public string assetName;
        public bool isMain;
        // Start is called before the first frame update
        void Start()
        {
            gameObject.layer = LayerMask.NameToLayer( "Clickable" );
            // An object named Back is pinned to a fixed local position.
            if ( name == "Back" )
            {
                transform.localPosition = new Vector3( -4.84f,-2.33f, 0 );
            }
        }

        public void PressDown( Vector3 inputPosition )
        {
        }

        public void Pressing( Vector3 inputPosition )
        {
        }

        public void PressUp( Vector3 inputPosition )
        {
            // A release is handled only when GameController's clickTrans is this transform; any
            // other release does nothing.
            if ( GameController.gameController.clickTrans != null && GameController.gameController.clickTrans == transform )
            {
                if ( stepsNeed.Count > 0 )
                {
                    foreach ( var item in stepsNeed )
                    {
                        if ( Steps.CheckStep( item ) == false )
                            return;
                    }
                }
                // The step is recorded before the load calls run, so it is already in place when
                // they start.
                if ( stepsAdd != string.Empty )
                {
                    Steps.AddStep( stepsAdd );
                }

                if (isMain)
                {
                    LoadMain( folderPath, assetName );
                }
                else
                {
                    LoadSecondary( folderPath, assetName );
                }
            }
        }

        public static void LoadMain( string folderPath, string assetName )
        {
            GameController.CleanMains();
            GameController.CleanSecondary();
            GameController.LoadMain( folderPath, assetName );
        }

        public static void LoadSecondary( string folderPath, string assetName )
        {
            GameController.CleanSecondary();
            GameController.LoadSecondary( folderPath, assetName );
            GameController.HideMains();
            UIManager.instance.backToMain.gameObject.SetActive( true );

        }
    }

}
