using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameFrame
{
    // On UIRes/DialogueMask: one line a click, with the speaker's head; then open / close.
    public class DialogueControl : MonoBehaviour, IPointerClickHandler
    {
        public Text content;
        public List<GameObject> heads;
        List<string> contents;
        List<int> order;
        GameObject open;
        GameObject close;
        bool notSave;
        int index;

        public void Set_Order_Contents(List<string> contents, List<int> order, GameObject open, GameObject close, bool notSave)
        {
            this.contents = contents;
            this.order = order;
            this.open = open;
            this.close = close;
            this.notSave = notSave;
            index = 0;
            // An empty dialogue finishes at once without showing anything.
            if (contents.Count == 0)
            {
                Finish();
                return;
            }
            ShowLine();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks before setup, or after Finish while the destroy is still pending, do nothing.
            if (contents == null)
            {
                return;
            }
            index++;
            if (index < contents.Count)
            {
                ShowLine();
            }
            else
            {
                Finish();
            }
        }

        void ShowLine()
        {
            content.text = contents[index];
            // A line without an order entry gets head 0.
            int head = order != null && index < order.Count ? order[index] : 0;
            // Example: order [1, 0] shows head 1 for the first line and head 0 for the second; an
            // index past the heads list hides every head.
            for (int i = 0; i < heads.Count; i++)
            {
                if (heads[i] != null)
                {
                    heads[i].SetActive(i == head);
                }
            }
        }

        void Finish()
        {
            // Cleared first so the pending destroy cannot be followed by another line.
            contents = null;
            if (open != null)
            {
                open.SetActive(true);
                if (!notSave)
                {
                    PlayerPrefs.SetInt(open.name, 6);
                }
            }
            if (close != null)
            {
                close.SetActive(false);
                if (!notSave)
                {
                    PlayerPrefs.SetInt(close.name, -6);
                }
            }
            Destroy(gameObject);
        }
    }
}
