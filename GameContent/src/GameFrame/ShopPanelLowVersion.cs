using UnityEngine;

namespace GameFrame
{
    // On the shop view: hides the first-purchase mark once the first purchase is made.
    public class ShopPanelLowVersion : MonoBehaviour
    {
        static ShopPanelLowVersion openShop;
        public GameObject shouChong;

        void Awake()
        {
            openShop = this;
        }

        // Use this for initialization
        void Start()
        {
            ShouChongM();
        }

        public static void ShouChongM()
        {
            if (openShop == null || openShop.shouChong == null)
            {
                return;
            }
            if (PlayerPrefs.GetString("FirstCharge") == "buy")
            {
                openShop.shouChong.SetActive(false);
            }
        }
    }
}
