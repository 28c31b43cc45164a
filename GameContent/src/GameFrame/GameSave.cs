using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameFrame
{
    // Keeps the inventory across starts, and puts back the marks that the rooms saved.
    public class GameSave : MonoBehaviour
    {
        public static GameSave instance;
        const string ToolsKey = "SaveTools";

        void Awake()
        {
            instance = this;
        }

        // A frame after the canvas starts, so that its tool row has its layout.
        IEnumerator Start()
        {
            yield return null;
            string saved = PlayerPrefs.GetString(ToolsKey);
            if (string.IsNullOrEmpty(saved) || UIManager.instance == null)
            {
                yield break;
            }
            // One tool a line: name, useTimes, readName.
            foreach (var line in saved.Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                {
                    UIManager.InitTool(parts[0], int.Parse(parts[1]), parts[2]);
                }
            }
        }

        public void SaveTools()
        {
            var lines = new List<string>();
            Transform toolRoot = UIManager.instance.toolRoot;
            for (int i = 0; i < toolRoot.childCount; i++)
            {
                Transform slot = toolRoot.GetChild(i);
                ClickOnTools tool = slot.GetComponent<ClickOnTools>();
                // Empty slots have no children.
                if (tool != null && slot.childCount > 0)
                {
                    lines.Add(slot.name + "\t" + tool.useTimes + "\t" + tool.readName);
                }
            }
            PlayerPrefs.SetString(ToolsKey, string.Join("\n", lines));
        }

        // Everything below root, inactive too: 6 shown, -6 hidden, 5 its Collider2D off. The root
        // itself is left as it is: a tool's examine panel is named after the tool.
        public static void OpenHideObjs(Transform root)
        {
            foreach (Transform t in root)
            {
                switch (PlayerPrefs.GetInt(t.name))
                {
                    case 6:
                        t.gameObject.SetActive(true);
                        break;
                    case -6:
                        t.gameObject.SetActive(false);
                        break;
                    case 5:
                        Collider2D coll = t.GetComponent<Collider2D>();
                        if (coll != null)
                        {
                            coll.enabled = false;
                        }
                        break;
                }
                OpenHideObjs(t);
            }
        }
    }
}
