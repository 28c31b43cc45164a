/*
 * Works as a code lock. Each key is a UI Text that steps on click, either through the digits 0–9
 * or through the ChangeText strings, and the key texts joined in list order form the current code.
 * Helper components added in Start send clicks back to the door, which rebuilds the code and
 * checks it either at once or when the check button is pressed. When panels are set, a digit
 * change first slides its panel to a fixed height. A match, once the required steps are done,
 * plays the door sound, can lock the keys, and calls PuzzleSolve.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFrame;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace GameContent
{
    public class NumKeyDoor : AbstractPuzzleSolved
    {
        /// <summary>
        /// Compared as a whole string with the joined key texts, so keys showing 3, 0, 7 need
        /// "307".
        /// </summary>
        public string CorrectKey = string.Empty;
        public List<GameObject> Keys;
        public List<Text> keys2;
        public List<Transform> keysPanels;
        public Transform rotatePanelY;

        public bool NotNums;

        public List<string> ChangeText;
        string NowKey = string.Empty;

        /// <summary>
        /// When set, a correct code leaves the keys clickable.
        /// </summary>
        public bool finishContinue;
        public Button checkKeyButton;
        void Start()
        {
            foreach (var key in Keys)
            {
                if (key == null) continue;

                if (!NotNums)
                {
                    ClickToChangeNum.AddClickToChangeNum(key, this);
                }
                else
                {
                    ClickToChangeText.AddClickToChangeText(key, this, ChangeText);
                }

            }

            if (checkKeyButton!=null)
            {
                // With a button, checking waits for a press; without one, UpdateNowKey checks
                // after every change.
                checkKeyButton.onClick.AddListener(CheckKey);
            }

        }

        static Dictionary<string, int> ep;

        public void UpdateNowKey()
        {
            SoundsManager.PlaySound_Key();

            NowKey = string.Empty;
            
            // Every entry in Keys needs a Text component.
            for (int i = 0; i < Keys.Count; i++)
            {
                NowKey += Keys[i].GetComponent<Text>().text;
            }

            if (checkKeyButton == null)
            {
                CheckKey();
            }
        }

        public void CheckKey()
        {
            if (NowKey == CorrectKey)
            {
                // A right key still does nothing until all required steps are done.
                if (stepsNeed.Count > 0)
                {
                    foreach (var v in stepsNeed)
                    {
                        if (!Steps.CheckStep(v))
                            return;
                    }
                }

                SoundsManager.PlaySound_OpenDoor();

                if (!finishContinue)
                {
                    for (int i = 0; i < Keys.Count; i++)
                    {
                        // Turning off raycastTarget stops the Text from receiving clicks, which
                        // freezes the code.
                        Keys[i].GetComponent<Text>().raycastTarget = false;
                    }
                }

                PuzzleSolve();
            }
        }


        /// <summary>
        /// Slides the panel at the same index as key k to rotatePanelY's height over 0.2 s. In
        /// OnKill it advances both the key and its keys2 partner, snaps the panel back, and turns
        /// clicks on again. Clicks stay off during the slide, so a key can't be stepped twice
        /// mid-move.
        /// </summary>
        public void RotatePanel(GameObject k)
        {
            var v = k.GetComponent<Text>();
            if (v!=null)
            {
                v.raycastTarget = false;

                var index = Keys.IndexOf(k);
                if (index<0)
                {
                    return;
                }
                var rotatingTar = keysPanels[index];


                // Killing a running slide fires its OnKill, which restores that panel before
                // rawPos is read.
                rotatingTar.DOKill();

                var rawPos = rotatingTar.position;

                rotatingTar.DOMoveY(rotatePanelY.position.y, 0.2f).SetEase(Ease.Linear).OnKill(
                    () =>
                    {
                        v.text = ChangText(v);
                        keys2[index].GetComponent<Text>().text = ChangText(keys2[index].GetComponent<Text>());
                        rotatingTar.position = rawPos;
                        v.raycastTarget = true;

                        UpdateNowKey();
                    });
            }
        }

        /// <summary>
        /// Steps a digit forward with wrap, so "9" becomes "0"; any other text, including an empty
        /// one, becomes "0".
        /// </summary>
        public static string ChangText(Text t)
        {
            switch (t.text)
            {
                case "0":
                    return "1";
                case "1":
                    return "2";
                case "2":
                    return "3";
                case "3":
                    return "4";
                case "4":
                    return "5";
                case "5":
                    return "6";
                case "6":
                    return "7";
                case "7":
                    return "8";
                case "8":
                    return "9";
                case "9":
                    return "0";
            }
            return "0";
        }
    }

    //点击数字按钮变换数字时使用
    public class ClickToChangeNum : MonoBehaviour, IPointerClickHandler
    {
        NumKeyDoor parent;
        public static void AddClickToChangeNum(GameObject go, NumKeyDoor parent)
        {
            go.AddComponent<ClickToChangeNum>().parent = parent;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Without panels the digit changes at once; with panels the change waits for the
            // slide.
            if (parent.keysPanels != null && parent.keysPanels.Count > 0)
            {
                parent.RotatePanel(gameObject);
            }
            else
            {
                GetComponent<Text>().text = NumKeyDoor.ChangText(GetComponent<Text>());
                parent.UpdateNowKey();
            }
        }
    }

    public class ClickToChangeText : MonoBehaviour, IPointerClickHandler
    {
        NumKeyDoor parent;
        List<string> strs;
        int index;
        public static void AddClickToChangeText(GameObject go, NumKeyDoor parent, List<string> strs)
        {
            go.AddComponent<ClickToChangeText>().Sets(parent, strs);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            SoundsManager.PlaySound_Key();
            ChangeText();
            parent.UpdateNowKey();
        }

        void Sets(NumKeyDoor parent, List<string> strs)
        {
            this.parent = parent;
            this.strs = strs;
        }

        void ChangeText()
        {
            // Text that isn't in the list gives -1, so it moves to the first entry; the last entry
            // wraps to the first.
            index = strs.IndexOf(transform.GetComponent<Text>().text);
            index++;
            if (index>=strs.Count)
            {
                index = 0;
            }

            transform.GetComponent<Text>().text = strs[index];

        }
    }
}
