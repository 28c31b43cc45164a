/*
 * Wraps Unity IAP for the game. The first instance registers product ids, starts store
 * initialisation and survives scene loads. The static Buy methods start purchases and the static
 * Get methods read localised prices; each checks initFinish before it touches the controller, and
 * it reaches the controller through the static instance. The store answers through
 * ProcessPurchase, which maps the product id to a reward method that writes PlayerPrefs keys (and,
 * for some products, SaveBuy entries); it then hides the spinner, plays a sound and reports the
 * purchase complete. skipDelegate is a one-shot callback that the caller sets before BuySkip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GameFrame
{
    public class PurchaseManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Set only in OnInitialized and never reset in this class. It gates every price lookup and
        /// purchase, and it stops InitGoogleCheckPanel from spawning its panel.
        /// </summary>
        public static bool initFinish = false;

        /// <summary>
        /// Set by the first PurchaseManager to wake. Later copies return early from Awake and never
        /// register products.
        /// </summary>
        public static PurchaseManager instance;
        /// <summary>
        /// Stays null until the store reports success in OnInitialized, which is why callers test
        /// initFinish before using it.
        /// </summary>
        public IStoreController controller = null;
        public IExtensionProvider extensions = null;
        
        /// <summary>
        /// Run once by SkipPuzzle after a successful skip purchase. It must be set before BuySkip
        /// is called, because a failed purchase or an uninitialised store clears it.
        /// </summary>
        public static normalDelegate skipDelegate;

        //提示1 25金币
        public const string AllTipsID1 = "detective_golds25";
        //提示2 40金币
        public const string AllTipsID2 = "detective_golds40";
        //提示3 75金币
        public const string AllTipsID3 = "detective_golds75";
        //提示4
        public const string AllTipsID4 = "detective_golds1";

        //提示5
        public const string AllTipsID5 = "guo_war_tips5";
        //提示6
        public const string AllTipsID6 = "guo_war_tips6";
        //小游戏提示
        public const string OtherTips = "cthulhu_tipsbranch";
        //大游戏提示
        public const string AllTipsInGame = "detective_tipsall";
        //跳过api
        public const string Skip = "t1942_skip";

        //解锁api
        public const string Level2ID = "mishi18_guo_unlock";
        public const string Level3ID = "room_18_unlock3";
        public const string Level4ID = "room_18_unlock4";

        //购买去广告
        public const string ADID = "detective_ads";

        //购买金币
        public const string Golds1 = "kesulu_golds20";
        public const string Golds2 = "kesulu_golds200";
        public const string Golds3 = "kesulu_golds203";
        /// <summary>
        /// Filled with the second line of the downloaded config text; it stays empty if the request
        /// fails.
        /// </summary>
        public static string updata_apkURL = string.Empty;
        /// <summary>
        /// Host name placed into the request URL that UploadConfig builds.
        /// </summary>
        public static string configHost = "203.0.113.10";

        private void Awake()
        {
            // Stops a second copy from registering products and initialising purchasing again.
            if (instance != null)
                return;

            instance = this;

            /* 注册产品 */
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Non-consumables such as ad removal are owned once. Consumables such as the coin
            // packs can be bought and delivered repeatedly.
            builder.AddProduct(ADID, ProductType.NonConsumable);

            builder.AddProduct(AllTipsID1, ProductType.Consumable);
            builder.AddProduct(AllTipsID2, ProductType.Consumable);
            builder.AddProduct(AllTipsID3, ProductType.Consumable);
            builder.AddProduct(AllTipsID4, ProductType.Consumable);
            builder.AddProduct(AllTipsInGame, ProductType.NonConsumable);

            builder.AddProduct(Golds1, ProductType.Consumable);
            builder.AddProduct(Golds2, ProductType.Consumable);
            builder.AddProduct(Golds3, ProductType.Consumable);

            builder.AddProduct(OtherTips, ProductType.NonConsumable);
            builder.AddProduct(Skip, ProductType.Consumable);


            /* 初始化内部购买功能 */
            UnityPurchasing.Initialize(this, builder);

            // Keeps this listener alive across scenes, because the store calls back into this
            // object after Initialize returns and on every later purchase.
            DontDestroyOnLoad(gameObject);

            // InitGoogleCheckPanel first runs after 10 seconds, then every 20 seconds for the life
            // of this object. Each call that passes its checks adds another panel.
            InvokeRepeating("InitGoogleCheckPanel", 10, 20);
        }

        private void Start()
        {
            StartCoroutine(UploadConfig());
        }

        private IEnumerator UploadConfig()
        {
            // The one-second delay runs before the request. The v parameter is built from the
            // current time so that each request URL differs; the file name comes from
            // GameInformation's switchID.
            yield return new WaitForSeconds(1f);
            var random = DateTime.Now.ToString("yyyymmddhhmmss");
            var www = new WWW(string.Format("http://{2}/android_updata/{1}.txt?v={0}", random, GameInformation.gameInformation.switchID, configHost));
            yield return www;
            // On any error only the error is printed, and updata_apkURL keeps its previous value.
            if (!string.IsNullOrEmpty(www.error))
            {
                print(www.error);
                yield break;
            }
            var str = www.text.Split('\n');
            updata_apkURL = str[1].Trim();
        }

        public static void InitGoogleCheckPanel()
        {
            // Returns early when the googleCheck pref is 6 or the store has initialised, so the
            // panel only appears while purchasing is unavailable.
            if (PlayerPrefs.GetInt("googleCheck") == 6 || initFinish) return;
            // Searches two fixed root paths for a parent, then falls back to UIManager's
            // totalPanel. That last fallback needs UIManager.instance to exist.
            var canvas = GameObject.Find("/UICanvas_UIManager/Panel");
            if (canvas == null)
            {
                canvas = GameObject.Find("/Canvas/Panel");
            }
            if (canvas == null)
            {
                canvas = UIManager.instance.totalPanel.gameObject;
            }
            // Loads the prefab from Resources on every call and parents it under the found panel
            // without keeping its world position.
            Instantiate(Resources.Load<GameObject>("gotoChina"), canvas.transform, false);
        }



        /// <summary>
        /// True when the device language is any of the three Chinese variants.
        /// </summary>
        public bool Getl()
        {
            return Application.systemLanguage == SystemLanguage.Chinese ||
                   Application.systemLanguage == SystemLanguage.ChineseTraditional ||
                   Application.systemLanguage == SystemLanguage.ChineseSimplified;
        }

        /* IStoreListener */
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            // Hides the spinner and drops the pending skip callback, so a later skip purchase will
            // not run a stale callback.
            DoRotate.HideRotate();
            skipDelegate = null;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Opening this flag makes the static Buy and Get methods usable; they reach the
            // controller stored below through instance.
            initFinish = true;

            this.controller = controller;
            this.extensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Only logs. initFinish stays false, so purchases stay disabled and
            // InitGoogleCheckPanel keeps adding panels.
            Debug.Log("Initialize Faild");
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            //购买成功
            switch (e.purchasedProduct.definition.id)
            {
                // Each listed id maps to one reward method. An id that is not listed gets no
                // reward but still hides the spinner, plays the sound and returns Complete.
                case AllTipsID1:
                    PurchaseTips(1);
                    break;
                case AllTipsID2:
                    PurchaseTips(2);
                    break;
                case AllTipsID3:
                    PurchaseTips(3);
                    break;
                case AllTipsID4:
                    PurchaseTips(4);
                    break;
                case AllTipsID5:
                    PurchaseTips(5);
                    break;
                case AllTipsID6:
                    PurchaseTips(6);
                    break;
                case AllTipsInGame:
                    PurchaseAllTips();
                    break;
                case Level2ID:
                    PurchaseLevel(2);
                    break;
                case Level3ID:
                    PurchaseLevel(3);
                    break;
                case Level4ID:
                    PurchaseLevel(4);
                    break;
                case ADID:
                    PurchaseAD();
                    break;
                case Golds1:
                    PurchaseGold();
                    break;
                case Golds2:
                    PurchaseGold2();
                    break;
                case Golds3:
                    PurchaseGold3();
                    break;
                case OtherTips:
                    GetOtherTips();
                    break;
                case Skip:
                    SkipPuzzle();
                    break;
            }
            DoRotate.HideRotate();
            SoundsManager.PlaySound_Congratulation();
            // Complete tells the store the reward has been granted, so the same transaction is not
            // delivered again.
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Both branches end the same way: they hide the spinner that RestoreProducts showed, and
        /// nothing else happens.
        /// </summary>
        public void Restore()
        {
            //恢复购买
            if (!initFinish)
            {
                DoRotate.HideRotate();
                return;
            }
            // Purchases come back through ProcessPurchase at initialisation: nothing is left to wait for.
            DoRotate.HideRotate();
        }

        /* ShopPanel作为工具类隔离 */
        #region

        public static string GetAllTipsPrice()
        {
            // Price getters return the store's localised price string, or an empty string before
            // initialisation. UI text built from them therefore shows no price until the store is
            // ready.
            if (initFinish)
                return instance.controller.products.WithID(AllTipsInGame).metadata.localizedPriceString;
            return string.Empty;
        }

        public static string GetLevelTipsPrice(int level)
        {
            // Only levels 1 to 4 have a price. Any other level, such as 5, returns the empty
            // string.
            if (initFinish)
                switch (level)
                {
                    case 1:
                        return instance.controller.products.WithID(AllTipsID1).metadata.localizedPriceString;
                    case 2:
                        return instance.controller.products.WithID(AllTipsID2).metadata.localizedPriceString;
                    case 3:
                        return instance.controller.products.WithID(AllTipsID3).metadata.localizedPriceString;
                    case 4:
                        return instance.controller.products.WithID(AllTipsID4).metadata.localizedPriceString;
                    default:
                        break;
                }
            return string.Empty;
        }

        /// <summary>
        /// 去广告
        /// </summary>
        /// <returns></returns>
        public static string GetADSPrice()
        {
            if (initFinish)
                return instance.controller.products.WithID(ADID).metadata.localizedPriceString;
            return string.Empty;
        }

        public static string GetOtherPrice()
        {
            if (initFinish)
                return instance.controller.products.WithID(OtherTips).metadata.localizedPriceString;
            return string.Empty;
        }

        public static string GetCoinsPrice()
        {
            if (initFinish)
                return instance.controller.products.WithID(PurchaseManager.Golds1).metadata.localizedPriceString;
            return string.Empty;
        }

        public static string GetSkipPrice()
        {
            if (initFinish)
                return instance.controller.products.WithID(PurchaseManager.Skip).metadata.localizedPriceString;
            return string.Empty;
        }


        /* 购买接口 */

        public static void BuyAD()
        {
            // The spinner is shown before the readiness check, so the early return below must hide
            // it again.
            DoRotate.ShowRotate();
            if (!initFinish)
            {
                DoRotate.HideRotate();
                return;
            }
            instance.controller.InitiatePurchase(ADID);
        }

        public static void BuyOtherTips()
        {
            DoRotate.ShowRotate();
            if (!initFinish)
            {
                DoRotate.HideRotate();
                return;
            }

            instance.controller.InitiatePurchase(OtherTips);
        }

        public static void BuyLevelTips(int level)
        {
            // Here the spinner is shown only once the store is ready. Levels 1 to 6 map to
            // AllTipsID1 through AllTipsID6.
            if (initFinish)
            {
                DoRotate.ShowRotate();
                switch (level)
                {
                    case 1:
                        instance.controller.InitiatePurchase(AllTipsID1);
                        break;
                    case 2:
                        instance.controller.InitiatePurchase(AllTipsID2);
                        break;
                    case 3:
                        instance.controller.InitiatePurchase(AllTipsID3);
                        break;
                    case 4:
                        instance.controller.InitiatePurchase(AllTipsID4);
                        break;
                    case 5:
                        instance.controller.InitiatePurchase(AllTipsID5);
                        break;
                    case 6:
                        instance.controller.InitiatePurchase(AllTipsID6);
                        break;
                    default:
                        return;
                }
            }
        }

        public static void BuyLevels(int l)
        {
            if (initFinish)
            {
                // An l of 2, 3 or 4 starts the matching level unlock purchase.
                DoRotate.ShowRotate();
                if (l == 2)
                    instance.controller.InitiatePurchase(Level2ID);
                if (l == 3)
                    instance.controller.InitiatePurchase(Level3ID);
                if (l == 4)
                    instance.controller.InitiatePurchase(Level4ID);
            }
        }

        public static void BuyAllTips()
        {
            if (initFinish)
            {
                DoRotate.ShowRotate();
                instance.controller.InitiatePurchase(AllTipsInGame);
            }
        }

        //获取金币
        public static void BuyGolds()
        {
            if (initFinish)
            {
                DoRotate.ShowRotate();
                instance.controller.InitiatePurchase(Golds1);
            }
        }

        public static void BuyGolds2()
        {
            if (initFinish)
            {
                DoRotate.ShowRotate();
                instance.controller.InitiatePurchase(Golds2);
            }
        }

        public static void BuyGolds3()
        {
            if (initFinish)
            {
                DoRotate.ShowRotate();
                instance.controller.InitiatePurchase(Golds3);
            }
        }

        //跳过
        public static void BuySkip()
        {
            // When the store is not ready, the caller's skipDelegate is cleared so it cannot fire
            // on some later purchase.
            if (initFinish)
            {
                DoRotate.ShowRotate();
                instance.controller.InitiatePurchase(Skip);
            }
            else
                skipDelegate = null;
        }

        //购买成功   方法
        public static void PurchaseTips(int level)
        {
            // Adds coins to the Counts pref: level 1 adds 25 and also sets the FirstCharge pref,
            // level 2 adds 40, and level 3 adds 75. For example, Counts 10 becomes 85 after level
            // 3. Any other level adds nothing but still refreshes the gold display.
            DoRotate.HideRotate();
            if (level == 1)
            {
                PlayerPrefs.SetString("FirstCharge", "buy");
                PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 25);
                ShopPanelLowVersion.ShouChongM();
            }
            else if (level == 2)
            {
                PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 40);

            }
            else if (level == 3)
            {
                PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 75);
            }
            UIManager.UpdateGoldCount();
        }

        public static void PurchaseAllTips()
        {
            DoRotate.HideRotate();
            // Writes 6 to TipsG1 through TipsG6 and records each key in SaveBuy, which needs
            // SaveBuy.instance to exist. It then sets AllTipsGet and also grants the ad-removal
            // reward.
            for (int i = 1; i <= 6; i++)
            {
                PlayerPrefs.SetInt("TipsG" + i, 6);
                SaveBuy.instance.Save("TipsG" + i);
            }
            PlayerPrefs.SetInt("AllTipsGet", 6);

            PurchaseAD();
            SaveBuy.instance.Save("AllTipsGet");
        }

        public static void PurchaseAD()
        {
            DoRotate.HideRotate();
            // Stores 6 under ADS and records the key in SaveBuy. If an ADS object is live, its
            // banner is hidden and the object destroyed.
            PlayerPrefs.SetInt("ADS", 6);
            SaveBuy.instance.Save("ADS");
            if (ADS.instance != null)
            {
                ADS.instance.HideBanner();
                Destroy(ADS.instance.gameObject);
            }
        }

        public static void PurchaseGold()
        {
            DoRotate.HideRotate();
            // The three coin packs add 20, 30 and 40 to Counts. Unlike PurchaseTips, they do not
            // call UIManager.UpdateGoldCount.
            PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 20); ;
        }

        public static void PurchaseGold2()
        {
            DoRotate.HideRotate();
            PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 30); ;
        }

        public static void PurchaseGold3()
        {
            DoRotate.HideRotate();
            PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 40); ;
        }

        public static void PurchaseLevel(int level)
        {
            // Stores 6 under LevelOpen plus the level, for example LevelOpen3. Nothing is written
            // to SaveBuy.
            PlayerPrefs.SetInt("LevelOpen" + level, 6);
        }

        #endregion
        /* 恢复按钮Button回调 */
        public static void RestoreProducts()
        {
            // Shows the spinner, which Restore then hides on both of its paths. This needs
            // instance to be set.
            DoRotate.ShowRotate();
            instance.Restore();
        }

        public static void GetOtherTips()
        {
            DoRotate.HideRotate();
            // The OtherTips pref is set to 6 and the key is recorded in SaveBuy, like the other
            // one-time purchases.
            PlayerPrefs.SetInt("OtherTips", 6);
            SaveBuy.instance.Save("OtherTips");
        }

        public static void SkipPuzzle()
        {
            // Each successful skip purchase raises SkipPuzzleKey by one. The callback then runs
            // once and is cleared, so a second purchase without a new callback only raises the
            // counter.
            PlayerPrefs.SetInt("SkipPuzzleKey", PlayerPrefs.GetInt("SkipPuzzleKey") + 1);
            if (skipDelegate != null)
            {
                skipDelegate();
                skipDelegate = null;
            }
        }
    }

}
