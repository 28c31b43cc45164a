/*
 * Shows a dialogue built from localized tip texts, either automatically from Awake when autoStart
 * is set or on press, optionally only when the current tool is in usingNames. StartDialogue waits
 * delayTime and looks up each entry of dialogueIndexes in ReadXml.tipsAll, using the current level
 * and the system language. It then instantiates the DialogueMask prefab under the UI panel and
 * passes it the texts, order, open, close and notSave. With onlyOnce, a PlayerPrefs string keyed
 * by the name plus "dialogue" stops it from showing again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameFrame
{
    public class ClickToShowDialogue : MonoBehaviour, IClickable
    {
        public List<string> dialogueIndexes;
        /// <summary>
        /// Padded with zeros in Awake when autoStart is set, so it has one entry per dialogue
        /// index; press-driven dialogues are not padded.
        /// </summary>
        public List<int> order;
        List<string> contents;
        public bool autoStart;
        public GameObject open;
        public GameObject close;
        public List<string> usingNames;
        public float delayTime = 0.1f;
        public bool notSave = true;
        public bool onlyOnce = true;
        GameObject dialogue;

        // Start is called before the first frame update
        void Awake()
        {
            if ( autoStart )
            {
                if ( onlyOnce )
                {
                    // The marker is written before the dialogue is shown, so it counts as seen as
                    // soon as it starts.
                    if ( PlayerPrefs.GetString( name + "dialogue" ) == "5" )
                    {
                        Collider2D coll2d = GetComponent<Collider2D>();
                        if ( coll2d != null )
                        {
                            coll2d.enabled = false;
                        }
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetString( name + "dialogue", "5" );
                    }
                }

                while ( order.Count < dialogueIndexes.Count )
                {
                    order.Add( 0 );
                }

                StartCoroutine( StartDialogue() );
            }
            else
            {
                // Only press-driven dialogues are put on the Clickable layer.
                gameObject.layer = LayerMask.NameToLayer( "Clickable" );
            }
        }
        IEnumerator StartDialogue()
        {
            yield return new WaitForSeconds( delayTime );
            contents = new List<string>();
            string language = string.Empty;
            // Chinese variants, Japanese, and every other language each map to one tag used in the
            // lookup key.
            if ( Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional )
            {
                language = "中国";
            }
            else if ( Application.systemLanguage == SystemLanguage.Japanese )
            {
                language = "日本";
            }
            else
            {
                language = "美国";
            }
            foreach ( var item in dialogueIndexes )
            {
                // Key is TipsInfo's: level, index and language suffix; a missing key throws
                // KeyNotFoundException from the dictionary.
                string key = new TipsInfo(GameController.level.ToString(), item, language).total;
                Debug.Log( key );
                contents.Add( ReadXml.tipsAll[key] );
            }

            if(gameObject.activeInHierarchy == false )
            {
                yield break;
            }

            // A dialogue still held from an earlier run is destroyed, so each component keeps at
            // most one copy.
            if (dialogue != null )
            {
                Destroy( dialogue );
                dialogue = null;
            }
            // The prefab is loaded from Resources on each run and parented without keeping its
            // world position.
            dialogue = Instantiate( Resources.Load<GameObject>( "UIRes/DialogueMask" ),UIManager.instance.totalPanel,false);
            dialogue.GetComponent<DialogueControl>().Set_Order_Contents( contents, order, open, close, notSave );
        }
        public void PressDown( Vector3 inputPosition )
        {
            if ( autoStart == false )
            {
                Debug.Log( "pressDia" );
                if ( usingNames.Count > 0 )
                {
                    if ( usingNames.Contains( UIManager.instance.GetCurrentToolName() ) == false )
                        return;
                }

                // A wrong tool returns before this check, so it neither writes the marker nor
                // disables the collider.
                if ( onlyOnce )
                {
                    if ( PlayerPrefs.GetString( name + "dialogue" ) == "5" )
                    {
                        // The first press after the dialogue has been shown turns the collider
                        // off.
                        Collider2D coll2d = GetComponent<Collider2D>();
                        if ( coll2d != null )
                        {
                            coll2d.enabled = false;
                        }
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetString( name + "dialogue", "5" );
                    }
                }
                // A tool use is spent only when the dialogue is shown.
                if ( usingNames.Count > 0 )
                {
                    UIManager.instance.choosingTool.GetComponent<ClickOnTools>().DecreaseUseTims();
                }
                StartCoroutine( StartDialogue() );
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
