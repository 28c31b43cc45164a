using UnityEngine;
using UnityEngine.UI;

namespace GameFrame
{
    // The tips panel: shows hint activeTipsID of level (4 for the whole game); next and
    // previous move through the level's hints.
    public class Tips : MonoBehaviour
    {
        public static int level = 1;
        public static int activeTipsID;
        public Text content;
        public Button next;
        public Button previous;

        void Start()
        {
            next.onClick.AddListener(() => Turn(activeTipsID + 1));
            previous.onClick.AddListener(() => Turn(activeTipsID - 1));
            ShowTip();
        }

        // Moves to hint id when the level has it; one not yet unlocked costs 5 coins, or the shop opens.
        private void Turn(int id)
        {
            if (id < 0 || ReadXml.tipsAll == null || !ReadXml.tipsAll.ContainsKey(Key(id)))
            {
                return;
            }
            if (!UIManager.CheckPermission(id))
            {
                UIManager.ShowShopPanel();
                return;
            }
            activeTipsID = id;
            ShowTip();
        }

        private void ShowTip()
        {
            string tip = string.Empty;
            if (ReadXml.tipsAll != null)
            {
                ReadXml.tipsAll.TryGetValue(Key(activeTipsID), out tip);
            }
            content.text = tip ?? string.Empty;
        }

        // Hints are keyed like the other texts (TipsInfo.total): level, page ("T" + id), area.
        private static string Key(int id)
        {
            return new TipsInfo(level.ToString(), "T" + id, UIManager.GetArea()).total;
        }
    }
}
