/*
 * Drives one inventory slot. A click selects or releases the slot through UIManager, swapping the
 * slot image for the selection sprite and back. UseTool flies a copy of the tool picture to a
 * target and then counts down useTimes. At zero, DestoryTool removes the slot's children and
 * renames it, so the slot reads as empty. Each change to the count or to emptiness is saved
 * through GameSave when one exists.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameFrame
{
    // On each tool slot of the inventory: choosing, using up and emptying the slot.
    public class ClickOnTools : MonoBehaviour, IPointerClickHandler
    {
        public int useTimes;
        public string readName;
        Sprite rawSprite;
        bool chosen;

        /// <summary>
        /// Loads Resources/Tools/ plus the name; a slot without a ToolPic child is left unchanged.
        /// </summary>
        public void SetPicSprite(string toolName)
        {
            Transform pic = transform.Find("ToolPic");
            if (pic != null)
            {
                pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Tools/" + toolName);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // An empty slot holds no tool to choose.
            if (transform.childCount == 0)
            {
                return;
            }
            if (UIManager.instance.choosingTool == transform)
            {
                UIManager.instance.UnChooseTool();
                return;
            }
            // Any other chosen slot is released first, so only one slot shows the selection
            // sprite.
            UIManager.instance.UnChooseTool();
            Image img = GetComponent<Image>();
            // Saved so UnChooseTool can put the slot's own sprite back.
            rawSprite = img.sprite;
            img.sprite = UIManager.instance.choosingToolSprite;
            chosen = true;
            UIManager.instance.SetChooseTool(transform);
            UIManager.instance.ShowToolName(readName);
        }

        // The slot's own sprite back.
        public void UnChooseTool()
        {
            if (chosen)
            {
                GetComponent<Image>().sprite = rawSprite;
                chosen = false;
            }
        }

        // A copy of the icon flies to position and turns to rotation; then onUsed runs and the
        // tool has one use less.
        public void UseTool(Vector3 position, Vector3 rotation, Action onUsed, Sprite flySprite = null)
        {
            // Taken now, so Used can tell later whether the slot still holds this same tool.
            string toolName = name;
            Transform pic = transform.Find("ToolPic");
            if (pic == null)
            {
                // With no picture there is nothing to fly, so the use happens at once.
                Used(toolName, onUsed);
                return;
            }
            // Parented to the total panel so the copy can move outside the tool row.
            GameObject fly = Instantiate(pic.gameObject, UIManager.instance.totalPanel, false);
            fly.transform.position = pic.position;
            if (flySprite != null)
            {
                fly.GetComponent<Image>().sprite = flySprite;
            }
            fly.transform.DORotate(rotation, 0.4f);
            // OnKill runs whether the tween completes or is killed, so the copy is always removed
            // and the use counted; the rotation tween ends on its own.
            fly.transform.DOMove(position, 0.4f).OnKill(() =>
            {
                Destroy(fly);
                Used(toolName, onUsed);
            });
        }

        /// <summary>
        /// Runs onUsed before the count drops, so the callback still finds the tool in its slot;
        /// this != null is Unity's check and is false once the slot object is destroyed.
        /// </summary>
        void Used(string toolName, Action onUsed)
        {
            if (onUsed != null)
            {
                onUsed();
            }
            // Not when the slot was emptied (or given another tool) meanwhile.
            if (this != null && name == toolName && transform.childCount > 0)
            {
                DecreaseUseTims();
            }
        }

        public void DecreaseUseTims()
        {
            // Example: useTimes 2 drops to 1 and only saves; 1 drops to 0 and empties the slot; a
            // slot left at 0 goes to -1 and empties too.
            useTimes--;
            if (useTimes <= 0)
            {
                DestoryTool();
            }
            else if (GameSave.instance != null)
            {
                GameSave.instance.SaveTools();
            }
        }

        // Empties the slot so that GetEmptyGrid can reuse it.
        public void DestoryTool()
        {
            if (UIManager.instance.choosingTool == transform)
            {
                UIManager.instance.UnChooseTool();
            }
            UnChooseTool();
            // Children are detached before Destroy, which only acts at frame end, so childCount is
            // already 0 when SaveTools runs below and the slot is skipped.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Transform child = transform.GetChild(i);
                child.SetParent(null);
                Destroy(child.gameObject);
            }
            useTimes = 0;
            name = "EmptyTool";
            if (GameSave.instance != null)
            {
                GameSave.instance.SaveTools();
            }
        }
    }
}
