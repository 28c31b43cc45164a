/*
 * Loads Tips.xml from StreamingAssets through WWW and fills the static tipsAll dictionary from the
 * sheet whose first attribute is Sheet1. Each row needs at least four cells. Cells 1, 2 and 0 form
 * a TipsInfo whose total becomes the key, and cell 3 becomes the value. Start creates an empty
 * dictionary before the coroutine runs, so lookups find nothing until loading finishes. TipsInfo
 * can also build the same key from numbers and a SystemLanguage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

namespace GameFrame
{
    public class ReadXml : MonoBehaviour
    {

        public static Dictionary<string, string> tipsAll;

        // Use this for initialization
        void Start()
        {
            tipsAll = new Dictionary<string, string>();
            StartRead();
        }

        private void StartRead()
        {
            StartCoroutine(OpenXML());
        }

        IEnumerator OpenXML()
        {
            var path = Application.streamingAssetsPath + "/Tips.xml";

            XmlDocument tipsXml = new XmlDocument();
            // A null resolver means external DTDs and entities are not fetched while parsing.
            tipsXml.XmlResolver = null;

            var www = new WWW(path);
            yield return www;
            Debug.Log(www.text);
            tipsXml.LoadXml(www.text);
            www.Dispose();
            // The workbook is taken to be the document's last node, so the root element must come
            // last.
            var workbook = tipsXml.LastChild;

            XmlNodeList rows = null;

            foreach (XmlNode n in workbook.ChildNodes)
            {
                if (n.Attributes.Count > 0)
                {
                    // Only the first attribute is compared. The first child of the matching sheet
                    // supplies the rows, and if several sheets match, the last one wins.
                    if (n.Attributes[0].Value == "Sheet1")
                    {
                        rows = n.FirstChild.ChildNodes;
                    }
                }
            }

            if (rows != null)
            {
                foreach (XmlNode row in rows)
                {
                    // Rows with fewer than four cells are skipped.
                    if (row.ChildNodes.Count < 4) continue;
                    TipsInfo info = new TipsInfo(row.ChildNodes[1].InnerText, row.ChildNodes[2].InnerText, row.ChildNodes[0].InnerText);
                    // For a duplicate key, the first row's text is kept.
                    if (tipsAll.ContainsKey(info.total)) continue;
                    tipsAll.Add(info.total, row.ChildNodes[3].InnerText);
                }
            }
            Debug.Log(tipsAll.Count);
        }

        /// <summary>
        /// Depth-first walk that adds each node before its children.
        /// </summary>
        private void GetAllNodes(XmlNodeList xmlNodes, List<XmlNode> nodes)
        {
            foreach (XmlNode node in xmlNodes)
            {
                nodes.Add(node);
                if (node.HasChildNodes)
                {
                    GetAllNodes(node.ChildNodes, nodes);
                }
            }
        }
    }

    public class TipsInfo
    {
        public string gameID;
        public string page;
        public string language;

        public TipsInfo(string gameID, string page, string language)
        {
            this.gameID = gameID;
            this.page = page;
            this.language = language;
        }

        public TipsInfo(int gameID, int page, SystemLanguage language)
        {
            this.gameID = gameID.ToString();
            this.page = page.ToString();
            // Only the Chinese variants and Japanese get their own labels; every other language
            // uses the default label.
            switch (language)
            {
                case SystemLanguage.Chinese:
                    this.language = "中国";
                    break;
                case SystemLanguage.ChineseSimplified:
                    this.language = "中国";
                    break;
                case SystemLanguage.Japanese:
                    this.language = "日本";
                    break;
                case SystemLanguage.ChineseTraditional:
                    this.language = "中国";
                    break;
                default:
                    this.language = "美国";
                    break;
            }
        }

        /// <summary>
        /// The key is gameID, an underscore, the page, then the language with no separator. For
        /// example, gameID 3, page 12 and Japanese give "3_12日本".
        /// </summary>
        public string total => gameID + "_" + page + language;
        
    }
}
