/*
 * Keeps a persistent list of purchase keys as JSON in the SaveBuy pref. The first instance loads
 * the stored list in Start. Save appends a key and rewrites the pref, and GetBuys returns the
 * list, or an empty array when nothing is stored.
 */
using UnityEngine;

namespace GameFrame
{
    public class SaveBuy : MonoBehaviour
    {
        public static SaveBuy instance;

        private SaveBuyData data;

        // Use this for initialization
        void Start()
        {
            // Later copies never become instance. Save and GetBuys always work on instance.data,
            // so Start must have run on some SaveBuy first.
            if (instance == null)
            {
                instance = this;
                if (PlayerPrefs.GetString("SaveBuy") != string.Empty)
                {
                    instance.data = JsonUtility.FromJson<SaveBuyData>(PlayerPrefs.GetString("SaveBuy"));
                }
            }
        }

        public void Save(string str)
        {
            if (str == null) return;
            var tempList = new System.Collections.Generic.List<string>();
            if(instance.data == null)
            {
                instance.data = new SaveBuyData();
            }else if (instance.data.names != null && instance.data.names.Length > 0)
            {
                tempList.AddRange(instance.data.names);
            }
            // Keys are not deduplicated, so saving the same key twice stores it twice.
            tempList.Add(str);
            instance.data.names = tempList.ToArray();

            PlayerPrefs.SetString("SaveBuy", JsonUtility.ToJson(instance.data));
        }

        public string[] GetBuys()
        {
            if (instance.data == null || instance.data.names == null) return new string[0];
            return instance.data.names;
        }

        /// <summary>
        /// This wrapper exists because JsonUtility cannot serialise a bare array at the top level.
        /// </summary>
        private class SaveBuyData
        {
            public string[] names;
        }
    }
}
