/*
 * A keypad puzzle. Start adds a ClickToInput to each key, pairing keys[i] with inputText[i], and
 * each key press appends that text to nowKey through InputAKey. CheckKeys compares nowKey with
 * correctText after every key and clears the entry once it reaches maxInputLength without a match.
 * A full match also needs stepsNeed to pass; then stepsAdd is recorded, the keys may be locked,
 * and PuzzleSolve runs. Disabling the door clears the entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameFrame;
using DG.Tweening;

namespace GameContent
{
    public class InputDoor : AbstractPuzzleSolved
    {
        public List<GameObject> keys;
        public Button clearButton;
        public List<string> inputText;
        public Text showNowText;
        public string correctText = string.Empty;
        /// <summary>
        /// A value of 0 or less is replaced in Start by the length of correctText; for example,
        /// "1234" gives 4.
        /// </summary>
        public int maxInputLength = 0;
        public bool mustCorrectOrder;
        public Color clearColor = Color.clear;
        public Color normalColor = Color.white;
        public Color choosingColor = Color.black;
        public bool rawColor;
        /// <summary>
        /// When false, a key's collider turns off on its first press until ClearInPut turns it back
        /// on, so each key can be entered once per attempt.
        /// </summary>
        public bool canRepeat = true;
        string nowKey = string.Empty;
        /// <summary>
        /// When true, a solved door turns off every key collider and writes a PlayerPrefs int under
        /// each key's name.
        /// </summary>
        public bool finishStop = true;
        // Start is called before the first frame update
        void Start()
        {
            if ( showNowText != null )
            {
                showNowText.text = nowKey;
            }

            if ( maxInputLength <= 0 )
            {
                maxInputLength = correctText.Length;
            }

            for ( int i = 0; i < keys.Count; i++ )
            {
                // Setup stops at the first key without matching text, so that key, later keys and
                // the clear button listener are never wired.
                if ( i >= inputText.Count )
                {
                    Debug.Log( "InputText.Count Out Of Rang!!!!!" );
                    return;
                }
                var img = keys[i].GetComponent<SpriteRenderer>();

                // With rawColor, each key's SpriteRenderer color becomes its normal color.
                if ( rawColor == true )
                {
                    normalColor = img.color;
                }
                ClickToInput.AddClickToInput( this, inputText[i], keys[i], normalColor, choosingColor );
                keys[i].gameObject.layer = LayerMask.NameToLayer( "Clickable" );
            }
            if ( clearButton != null )
            {
                clearButton.onClick.AddListener( ClearInPut );
            }
        }

        public void InputAKey( string str )
        {
            // A wrong entry that reaches maxInputLength is cleared in CheckKeys.
            nowKey += str;
            if ( showNowText != null )
            {
                showNowText.text = nowKey;
            }

            CheckKeys();
            SoundsManager.PlaySound_Key();
        }

        public void ClearInPut()
        {
            nowKey = string.Empty;
            if ( showNowText != null )
            {
                showNowText.text = string.Empty;
            }
            foreach ( var item in keys )
            {
                SpriteRenderer img = item.GetComponent<SpriteRenderer>();
                if ( img != null )
                {
                    // Keys take clearColor, not normalColor, and every collider is turned back on,
                    // which undoes both canRepeat and finishStop locks.
                    img.color = clearColor;
                    img.GetComponent<Collider2D>().enabled = true;
                }
            }
        }

        public void CheckKeys()
        {
            // Only an exact full match continues; a shorter wrong entry waits, one of
            // maxInputLength is cleared so the code can be typed again.
            if ( correctText != nowKey )
            {
                Debug.Log( nowKey + " :  " + correctText );
                if ( nowKey.Length >= maxInputLength )
                {
                    ClearInPut();
                }
                return;
            }

            // A correct code with missing steps empties the entry but leaves key colors and
            // colliders as they are.
            if ( stepsNeed.Count > 0 && Steps.CheckStep( stepsNeed ) == false )
            {
                nowKey = string.Empty;
                if ( showNowText != null )
                {
                    showNowText.text = nowKey;
                }
                return;
            }

            if ( string.IsNullOrEmpty( stepsAdd ) == false )
            {
                Steps.AddStep( stepsAdd );
            }
            if (finishStop == true )
            {
                foreach ( var item in keys )
                {
                    item.GetComponent<Collider2D>().enabled = false;
                    PlayerPrefs.SetInt( item.name, 5 );
                }
            }
            PuzzleSolve();
        }

        private void OnDisable()
        {
            ClearInPut();
        }
    }
    /// <summary>
    /// Per-key component added at runtime by InputDoor; Sets must run before any press, because
    /// parent is read on every press.
    /// </summary>
    public class ClickToInput : MonoBehaviour, IClickable
    {
        InputDoor parent;
        string representKey;
        Color nomalC;
        Color choosingC;
        public void PressDown( Vector3 inputPosition )
        {
            if ( parent.canRepeat == false )
            {
                GetComponent<Collider2D>().enabled = false;
            }
            // The key flashes to choosingC; after 0.1 s it returns to nomalC when keys can repeat,
            // or turns white when it stays locked.
            GetComponent<SpriteRenderer>().DOColor( choosingC, 0.1f ).OnComplete( () => 
            {
                if (parent.canRepeat == true )
                    GetComponent<SpriteRenderer>().color = nomalC;
                else
                    GetComponent<SpriteRenderer>().color = Color.white;
            } );
            // The key is sent to the door at once, not after the flash finishes.
            parent.InputAKey( representKey );
        }

        public void Sets( InputDoor parent, string representKey ,Color nomalC, Color choosingC)
        {
            this.parent = parent;
            this.representKey = representKey;
            this.nomalC = nomalC;
            this.choosingC = choosingC;
        }

        public static void AddClickToInput( InputDoor parent, string represent, GameObject go, Color nomal, Color choosing)
        {
            go.AddComponent<ClickToInput>().Sets( parent, represent, nomal, choosing );
        }

        public void Pressing( Vector3 inputPosition )
        {
        }

        public void PressUp( Vector3 inputPosition )
        {
        }
    }
}
