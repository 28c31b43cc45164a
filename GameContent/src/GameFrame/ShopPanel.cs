/*
 * Drives the shop panel. Start fills the labels from Language, shows the coin count and wires each
 * button once. Each tip-pack button either starts a purchase through PurchaseManager or, when its
 * pref already equals 6, opens the tips panel for that level. That choice is made only in Start,
 * so a purchase made while the panel is open does not change what the button does. Most actions
 * close the shop by shrinking it through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameFrame
{
    public class ShopPanel : MonoBehaviour
    {
        public Text unlockText;
        public Text freeTipsT;
        public Text viewTipsWithGoldText;
        public Text alltipsT;
        public Text levelTipsT;
        public Text otherTipsT;
        public Text otherTipsT2;

        public Text allTipsBuyText;
        public Text levelTipsBuyText;
        public Text otherTipsBuyText;
        public Text otherTipsBuyText2;

        public Text notEnoughText;

        public Text goldCountText;

        public Button getFreeTips;
        public Button viewTipsWithGold;
        public Button getAllTips;
        public Button getlevelTips;
        public Button getOtherTips;
        public Button getOtherTips2;
        public Button close;

        void Start()
        {
            UpdateGoldCount();
            unlockText.text = Language.GetEachTipsText();
            freeTipsT.text = Language.GetCoins();
            viewTipsWithGoldText.text = Language.WatchTipsWithCoins();
            alltipsT.text = Language.AllTips();
            levelTipsT.text = Language.Tips1();
            otherTipsT.text = Language.Tips2();
            otherTipsT2.text = Language.Tips3();
            viewTipsWithGoldText.text = Language.WatchTipsWithCoins();

            // The close button acts only while UIManager reports isFree.
            close.onClick.AddListener(() =>
            {
                if (UIManager.instance.isFree)
                {
                    CloseShop();
                }
            });

            getFreeTips.onClick.AddListener(() =>
            {
                if (UIManager.instance.isFree)
                {
                    // This button starts the Golds1 coin purchase, but only while UIManager
                    // reports isFree.
                    PurchaseManager.BuyGolds();

                    CloseShop();
                }
            });

            viewTipsWithGold.onClick.AddListener(() =>
            {
                // Switching Tips.level resets activeTipsID to 0; staying on level 4 keeps the
                // current id.
                if (Tips.level != 4)
                {
                    Tips.activeTipsID = 0;
                }
                Tips.level = 4;
                // Marks level 4 tip entries for each owned pack: TipsG1 covers 0 to 13, TipsG2
                // covers 14 to 51, and TipsG3 covers 52 to 77. Each entry is written as TipsG4T
                // plus its index, with value 6. Owning only TipsG2 marks TipsG4T14 through
                // TipsG4T51.
                if (PlayerPrefs.GetInt("TipsG1") == 6)
                {
                    for (int i = 0; i < 14; i++)
                    {
                        PlayerPrefs.SetInt("TipsG4T" + i, 6);
                    }
                }
                if (PlayerPrefs.GetInt("TipsG2") == 6)
                {
                    for (int i = 14; i < 52; i++)
                    {
                        PlayerPrefs.SetInt("TipsG4T" + i, 6);
                    }
                }
                if (PlayerPrefs.GetInt("TipsG3") == 6)
                {
                    for (int i = 52; i < 78; i++)
                    {
                        PlayerPrefs.SetInt("TipsG4T" + i, 6);
                    }
                }
                // CheckPermission(0) decides whether the tips panel opens. Otherwise a message
                // types in over 0.8 s and then fades out over 0.4 s.
                if (UIManager.CheckPermission(0))
                {
                    UIManager.ShowTipsPanel();
                    CloseShop();
                }
                else
                {
                    // DOKill stops an earlier message's tweens, and its OnKill hides the text.
                    // SetActive(true) must therefore come after DOKill, so repeated clicks restart
                    // the message visibly.
                    notEnoughText.DOKill();
                    notEnoughText.gameObject.SetActive(true);
                    notEnoughText.color = Color.white;
                    notEnoughText.text = string.Empty;
                    notEnoughText.DOText(Language.GetEachTipsText(), 0.8f).OnComplete(() =>
                    {
                        notEnoughText.DOFade(0, 0.4f).OnKill(() =>
                        {
                            notEnoughText.gameObject.SetActive(false);
                        });
                    });
                }
            });

            // The price is read once, here; if the store was not ready yet, the label shows no
            // price.
            if (PlayerPrefs.GetInt("AllTipsGet") != 6)
            {
                allTipsBuyText.text = Language.GetPurchaseText() + "\n" + PurchaseManager.GetAllTipsPrice();
                getAllTips.onClick.AddListener(() =>
                {
                    PurchaseManager.BuyAllTips();
                    CloseShop();
                });

            }
            else
            {
                allTipsBuyText.text = Language.GetCheckText();
                getAllTips.onClick.AddListener(() =>
                {
                    if (Tips.level != 4)
                    {
                        Tips.activeTipsID = 0;
                        
                        Debug.Log(Tips.level);
                    }
                    Tips.level = 4;
                    UIManager.ShowTipsPanel();
                    CloseShop();
                });
            }

            // Same pattern for each pack: the level button checks TipsG1, getOtherTips checks
            // TipsG2, and getOtherTips2 checks TipsG3.
            if (PlayerPrefs.GetInt("TipsG1") != 6)
            {
                levelTipsBuyText.text = Language.GetPurchaseText() + "\n" + PurchaseManager.GetLevelTipsPrice(1);
                getlevelTips.onClick.AddListener(() =>
                {
                    PurchaseManager.BuyLevelTips(1);

                    CloseShop();
                });
            }
            else
            {
                levelTipsBuyText.text = Language.GetCheckText();
                getlevelTips.onClick.AddListener(() =>
                {
                    if (Tips.level != 1)
                    {
                        Tips.activeTipsID = 0;
                    }
                    Tips.level = 1;
                    UIManager.ShowTipsPanel();
                    CloseShop();
                });
            }

            if (PlayerPrefs.GetInt("TipsG2") != 6)
            {
                otherTipsBuyText.text = Language.GetPurchaseText() + "\n" + PurchaseManager.GetLevelTipsPrice(2);
                getOtherTips.onClick.AddListener(() =>
                {
                    PurchaseManager.BuyLevelTips(2);
                    CloseShop();
                });
            }
            else
            {
                otherTipsBuyText.text = Language.GetCheckText();
                getOtherTips.onClick.AddListener(() =>
                {
                    if (Tips.level != 2)
                    {
                        Tips.activeTipsID = 0;
                    }
                    Tips.level = 2;
                    UIManager.ShowTipsPanel();
                    CloseShop();
                });
            }

            if (PlayerPrefs.GetInt("TipsG3") != 6)
            {
                otherTipsBuyText2.text = Language.GetPurchaseText() + "\n" + PurchaseManager.GetLevelTipsPrice(3);
                getOtherTips2.onClick.AddListener(() =>
                {
                    PurchaseManager.BuyLevelTips(3);

                    CloseShop();
                });
            }
            else
            {
                otherTipsBuyText2.text = Language.GetCheckText();
                getOtherTips2.onClick.AddListener(() =>
                {
                    if (Tips.level != 3)
                    {
                        Tips.activeTipsID = 0;
                    }
                    Tips.level = 3;
                    UIManager.ShowTipsPanel();
                    CloseShop();
                });
            }
        }


        private void CloseShop()
        {
            UIManager.ScaleToSmall(transform);
        }

        public void UpdateGoldCount()
        {
            // Shows the raw Counts pref. In this class it is called only from Start.
            goldCountText.text = PlayerPrefs.GetInt("Counts").ToString();
        }
    }
}
