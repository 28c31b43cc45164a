/*
 * Drives the game's hints, shop, store purchases, update prompt, ads, texts, dialogue and saved
 * purchases through the running scene host from GameTest. It does this with clicks, simulated time
 * and PlayerPrefs values, then asserts on UI objects, coin counts and stored keys. Out captures
 * console output so that calls the game reports by printing (URL opening, quit, scene load, the ad
 * network) can be checked. Pay arms the store before a buy. The first purchase test shows that a
 * buy made without arming the store grants nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AdNetwork;
using Example;
using GameFrame;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Hints, shop, purchases, update config, ads, texts, dialogue, saved buys, menu buttons.
    public class ShopAndAdsTests : GameTest
    {
        // What the game prints while a runs (OpenURL, Quit, LoadScene, the ad network).
        static string Out(Action a)
        {
            // Keeps the current writer so the finally block can put it back even when the action
            // throws; otherwise later output would go into a discarded StringWriter.
            TextWriter old = Console.Out;
            var w = new StringWriter();
            Console.SetOut(w);
            try { a(); }
            finally { Console.SetOut(old); }
            // Reached only when the action completes; if it throws, the console is restored and
            // the exception propagates with no captured text.
            return w.ToString();
        }

        static void Pay(Action buy)
        {
            // Must come before the buy call: the armed payment applies to the next purchase only.
            StoreController.PayNextPurchase();
            buy();
        }

        /// <summary>
        /// True while the Panel/Rotate object is active; the purchase test reads it from inside
        /// skipDelegate to see it on during a paid skip and off afterwards.
        /// </summary>
        bool Spinning => canvas.transform.Find("Panel/Rotate").gameObject.activeSelf;

        /// <summary>
        /// The on-screen coin label, which shows the count prefixed with X (165 coins reads
        /// "X165"); it is checked separately from Coins to prove the label is refreshed.
        /// </summary>
        string Gold => canvas.transform.Find("Panel/GoldCount").GetComponent<Text>().text;

        [Fact]
        public void Hints_TipsButtonSpendsFiveCoinsOrOpensShop()
        {
            // With zero coins, Tips opens the shop under TipsRoot instead of a hint.
            Click("Tips");
            Host.Wait(0.5f);
            Assert.Equal("TipsRoot", Find("ShopPanel(Clone)").transform.parent.name);
            Click("BlackBGClose");
            // Five coins is exactly one hint: unlocking leaves 0, stores 6 under the
            // level-and-hint key TipsG1T0 and records that key in SaveBuy.
            PlayerPrefs.SetInt("Counts", 5);
            Click("Tips");
            Host.Wait(0.5f);
            Assert.Equal("TipsRoot", Find("TipsPanel(Clone)").transform.parent.name);
            Assert.Equal(0, Coins);
            Assert.Equal("X0", Gold);
            Assert.Equal(6, PlayerPrefs.GetInt("TipsG1T0"));
            Assert.Equal(new[] { "TipsG1T0" }, SaveBuy.instance.GetBuys());
            Assert.Equal("Look at the note on the table.", TextOf("Content"));
            // Refills five coins so that Next can unlock the second hint; it charges again, so
            // coins drop back to 0.
            PlayerPrefs.SetInt("Counts", 5);
            Click("Next");
            Assert.Equal("Open the door with the key.", TextOf("Content"));
            Assert.Equal(0, Coins);
            // Going back and forward again reaches index 1 with 0 coins, so returning to an
            // unlocked hint costs nothing.
            Click("Previous");
            Click("Next");
            Assert.Equal(1, Tips.activeTipsID);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Hints_NextPastLastChargesNothing_RefusedOpensShop()
        {
            // Level 1 has hints 0 and 1; Next from index 1 stays on 1 and keeps all 10 coins.
            PlayerPrefs.SetInt("Counts", 10);
            Tips.activeTipsID = 1;
            UIManager.ShowTipsPanel();
            Host.Wait(0.5f);
            Click("Next");
            Assert.Equal(1, Tips.activeTipsID);
            Assert.Equal(10, Coins);
            // At level 4 with 4 coins, one short of the 5 a hint costs, Next is refused: the index
            // stays 0, coins stay 4 and the shop opens.
            Tips.level = 4;
            Tips.activeTipsID = 0;
            PlayerPrefs.SetInt("Counts", 4);
            UIManager.ShowTipsPanel();
            Host.Wait(0.5f);
            Assert.Equal("First find all three keys.", TextOf("Content"));
            Click("Next");
            Host.Wait(0.5f);
            Assert.Equal(0, Tips.activeTipsID);
            Assert.Equal(4, Coins);
            Assert.NotNull(Find("ShopPanel(Clone)"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Shop_TextsPricesBuyButtonsViewTipsWithCoins()
        {
            PlayerPrefs.SetInt("Counts", 7);
            // A value of 6 under TipsG2 marks level 2's hints as owned, which is why the
            // other-hints button reads View.
            PlayerPrefs.SetInt("TipsG2", 6);
            UIManager.ShowShopPanel();
            Host.Wait(0.5f);
            Assert.Equal("Each hint costs 5 coins", TextOf("UnlockText"));
            Assert.Equal("View hints with coins", TextOf("ViewTipsWithGoldText"));
            Assert.Equal("All hints (no ads)", TextOf("AllTipsText"));
            Assert.Equal("7", TextOf("ShopGoldCount"));
            Assert.Equal("Buy\n", TextOf("AllTipsBuyText")); // no store prices here
            Assert.Equal("View", TextOf("OtherTipsBuyText")); // level 2 owned
            // Kept before the purchase because the first paid purchase deactivates this mark.
            GameObject mark = Find("ShouChong");
            StoreController.PayNextPurchase();
            Click("GetLevelTips");
            // The paid level-hints purchase adds 25 coins (7 to 32) and then closes the shop.
            Assert.Equal(32, Coins);
            Assert.False(mark.activeSelf);
            Host.Wait(0.5f);
            Assert.Null(Find("ShopPanel(Clone)"));
            UIManager.ShowShopPanel();
            Host.Wait(0.5f);
            // Viewing with coins charges 5 (32 to 27), switches Tips.level to 4 and replaces the
            // shop with the tips panel.
            Click("ViewTipsWithGold");
            Host.Wait(0.5f);
            Assert.Equal(4, Tips.level);
            Assert.Equal(27, Coins);
            Assert.NotNull(Find("TipsPanel(Clone)"));
            Assert.Null(Find("ShopPanel(Clone)"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Purchases_UnpaidGrantNothing_PaidGrant()
        {
            Assert.True(PurchaseManager.initFinish);
            PurchaseManager.skipDelegate = () => { };
            // With no payment armed, none of these buys grants anything, yet the spinner ends off
            // and the unpaid skip still clears skipDelegate.
            var buys = new Action[] { PurchaseManager.BuyAD, PurchaseManager.BuyOtherTips, () => PurchaseManager.BuyLevelTips(1),
                PurchaseManager.BuyAllTips, PurchaseManager.BuyGolds, PurchaseManager.BuyGolds2, PurchaseManager.BuyGolds3,
                PurchaseManager.BuySkip };
            foreach (var buy in buys)
                buy();
            Assert.False(Spinning);
            Assert.Null(PurchaseManager.skipDelegate);
            Assert.Equal(0, Coins);
            Assert.Empty(SaveBuy.instance.GetBuys());
            // Uses == rather than Assert.Null because Unity's overloaded == treats a destroyed
            // object as null while the C# reference stays set.
            Assert.False(ADS.instance == null);

            bool spun = false;
            // Captures Spinning from inside the callback, which is the only point where the
            // spinner can be seen on during a purchase.
            PurchaseManager.skipDelegate = () => spun = Spinning;
            Pay(PurchaseManager.BuySkip);
            Assert.True(spun);
            Assert.False(Spinning);
            Assert.Equal(1, PlayerPrefs.GetInt("SkipPuzzleKey"));
            Assert.Null(PurchaseManager.skipDelegate);
            // Starting from 0 coins, the three gold packs plus the level-hints pack total 165.
            Pay(PurchaseManager.BuyGolds);
            Pay(PurchaseManager.BuyGolds2);
            Pay(PurchaseManager.BuyGolds3);
            Pay(() => PurchaseManager.BuyLevelTips(3));
            Assert.Equal(165, Coins);
            Assert.Equal("X165", Gold);
            Pay(PurchaseManager.BuyOtherTips);
            Assert.Equal(6, PlayerPrefs.GetInt("OtherTips"));
            // Buying all hints stores 6 under TipsG6, AllTipsGet and ADS, destroys the ADS object
            // and records the purchase in SaveBuy.
            Pay(PurchaseManager.BuyAllTips);
            Assert.Equal(6, PlayerPrefs.GetInt("TipsG6"));
            Assert.Equal(6, PlayerPrefs.GetInt("AllTipsGet"));
            Assert.Equal(6, PlayerPrefs.GetInt("ADS"));
            Assert.True(ADS.instance == null);
            Assert.Contains("AllTipsGet", SaveBuy.instance.GetBuys());
            // Level ids are handled but not in the store: the grant itself.
            PurchaseManager.instance.ProcessPurchase(new PurchaseEventArgs(new Product(PurchaseManager.Level3ID, ProductType.NonConsumable)));
            Assert.Equal(6, PlayerPrefs.GetInt("LevelOpen3"));
            // Restoring purchases must leave the spinner off.
            PurchaseManager.RestoreProducts();
            Assert.False(Spinning);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void UpdateConfig_GotoChinaOkOpensAddress_NoQuits()
        {
            const string apk = "http://" + GameScene.ConfigHost + "/escape.apk";
            string asked = null;
            // A local listener on ConfigHost answers every request with a two-line body, the
            // version "2.0" and then the apk address.
            var server = new HttpListener();
            server.Prefixes.Add("http://" + GameScene.ConfigHost + "/");
            server.Start();
            try
            {
                // The loop runs until server.Close makes GetContextAsync throw, which ends the
                // background task.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        HttpListenerContext c = await server.GetContextAsync();
                        asked = c.Request.Url.AbsolutePath;
                        byte[] body = Encoding.UTF8.GetBytes("2.0\n" + apk + "\n");
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                });
                // updata_apkURL starts empty; the host is stepped up to 300 times with 10 ms
                // sleeps (about 3 s) until the game has fetched and parsed the reply.
                for (int i = 0; i < 300 && PurchaseManager.updata_apkURL == string.Empty; i++)
                {
                    Host.Step();
                    Thread.Sleep(10);
                }
            }
            finally
            {
                server.Close();
            }
            // Shows which path the game requested on the config host.
            Assert.Equal("/android_updata/escape.txt", asked);
            Assert.Equal(apk, PurchaseManager.updata_apkURL);
            // With the store marked as not ready, a 10 s wait lets the game place the gotoChina
            // prompt under Panel.
            PurchaseManager.initFinish = false;
            Host.Wait(10);
            Assert.Equal("Panel", Find("gotoChina(Clone)").transform.parent.name);
            // OK opens the apk address from the reply, and No quits the application.
            Assert.Contains("[Application.OpenURL] " + apk, Out(() => Click("ok")));
            Assert.Contains("[Application.Quit]", Out(() => Click("no")));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void RewardedAds_CoinButtonPanelVideosRatingClose()
        {
            GameObject adButton = canvas.transform.Find("Panel/UnityAD").gameObject;
            Assert.False(adButton.activeSelf);
            Host.Wait(3.7f); // ad ready at 1 s, button poll at 3 s; the strip hides itself
            Assert.True(adButton.activeSelf);
            // The options button opens the shop, and GoldCreate opens the rewarded-video panel
            // under ShopRoot.
            Click("OptionButton");
            Host.Wait(1);
            Click("GoldCreate");
            Click("Close"); // ignored while the panel opens, and the button still closes it later
            Host.Wait(0.5f);
            Assert.Equal("ShopRoot", Find("UnityADPanel(Clone)").transform.parent.name);
            Assert.Equal("3", TextOf("Count"));
            Assert.Equal("Each hint costs 5 coins", TextOf("ExplainText"));
            Assert.Equal("Rate the game to get 5 coins", TextOf("PJToGetCoinsTxt"));
            // Video2 pays 6 coins and removes itself; Video then adds 3 (6 to 9) and the count
            // shows "?".
            Click("Video2");
            Assert.Equal(6, Coins);
            Assert.Null(Find("Video2"));
            Click("Video");
            Assert.Equal(9, Coins);
            Assert.Equal("X9", Gold);
            Assert.Equal("?", TextOf("Count"));
            // Rating opens the review address, pays 5 (9 to 14) and removes the PJ button.
            Assert.Contains("[Application.OpenURL] http://" + GameScene.ConfigHost + "/review", Out(() => Click("PJ")));
            Assert.Equal(14, Coins);
            Assert.Null(Find("PJ"));
            // Once the panel has opened, Close removes both the panel and its dark backdrop.
            Click("Close");
            Host.Wait(0.5f);
            Assert.Null(Find("UnityADPanel(Clone)"));
            Assert.Null(Find("BigBlackBG"));
            bool watched = false;
            // The completion callback runs within one host step.
            UnityAD.WatchUnityAD(() => watched = true);
            Host.Step();
            Assert.True(watched);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void SecondAdProvider_InterstitialsThenGoneAfterNoAds()
        {
            // Makes the ad network fill requests so that the banner and interstitial load.
            AdServer.fill = true;
            Assert.Contains("BannerAd shown", Out(() => Host.Wait(1.1f)));
            Assert.True(ADS.interstitialLoad);
            // Showing the interstitial consumes it, so interstitialLoad goes false until the next
            // load check.
            Assert.Contains("InterstitialAd shown", Out(() => Click("OptionButton")));
            Assert.False(ADS.interstitialLoad);
            Host.Wait(5); // CheckLoaded asks again
            Assert.True(ADS.interstitialLoad);
            PlayerPrefs.SetInt("Counts", 5);
            // An interstitial also plays on Tips, and the tips panel still opens.
            Assert.Contains("InterstitialAd shown", Out(() => Click("Tips")));
            Assert.NotNull(Find("TipsPanel(Clone)"));
            // The paid no-ads purchase hides the banner, destroys ADS and clears the interstitial
            // flag.
            Assert.Contains("banner hidden", Out(() => Pay(PurchaseManager.BuyAD)));
            Assert.True(ADS.instance == null);
            Assert.False(ADS.interstitialLoad);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Texts_ReadXmlLoadsTipsByLevelKeyLanguage()
        {
            // Two steps give ReadXml time to fill tipsAll.
            Host.Step(2);
            Assert.Equal(33, ReadXml.tipsAll.Count);
            Assert.Equal("Paper note", ReadXml.tipsAll["1_Paper美国"]);
            // TipsInfo(level, index, language).total builds the same key that ReadXml stores, so
            // lookups work in any language.
            Assert.Equal("得想办法出去。", ReadXml.tipsAll[new TipsInfo(1, 2, SystemLanguage.ChineseTraditional).total]);
            Assert.Equal("Where am I? The door is locked.", ReadXml.tipsAll[new TipsInfo(1, 1, SystemLanguage.English).total]);
            Assert.Empty(Host.errors);
        }

        ClickToShowDialogue Dialogue(string name, float x, bool auto, GameObject open = null, GameObject close = null)
        {
            // Builds a two-line dialogue ("1", "2", in order 0 then 1) in the room at x, links the
            // objects to show and hide, and waits 0.2 s so autoStart has time to show it.
            var d = Thing<ClickToShowDialogue>(Room(), name, new Vector3(x, 0, 0));
            d.dialogueIndexes = new List<string> { "1", "2" };
            d.order = new List<int> { 0, 1 };
            d.autoStart = auto;
            d.open = open;
            d.close = close;
            d.gameObject.SetActive(true);
            Host.Wait(0.2f);
            return d;
        }

        [Fact]
        public void Dialogue_LineByLineThenOpenShownCloseHidden()
        {
            // Texts must be loaded before a dialogue can show its lines.
            Host.Step(2);
            var open = new GameObject("Door");
            open.SetActive(false);
            var close = new GameObject("Lock");
            Dialogue("Talk", 20, true, open, close);
            Assert.Equal("Where am I? The door is locked.", TextOf("Content"));
            Assert.NotNull(Find("Head0"));
            // Each tap on the mask moves to the next line and swaps the head image.
            Click("DialogueMask(Clone)");
            Assert.Equal("I have to find a way out.", TextOf("Content"));
            Assert.NotNull(Find("Head1"));
            Assert.Null(Find("Head0"));
            // After the last line the mask goes away, open is shown, close is hidden and the key
            // (name plus "dialogue") is set to "5" to mark it as seen.
            Click("DialogueMask(Clone)");
            Assert.Null(Find("DialogueMask(Clone)"));
            Assert.True(open.activeSelf);
            Assert.False(close.activeSelf);
            Assert.Equal("5", PlayerPrefs.GetString("Talkdialogue"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void SaveBuy_RecordsListsAndKeepsPurchases()
        {
            // Saved purchases keep their order and survive destroying and recreating SaveBuy; the
            // new component becomes instance after one step.
            SaveBuy.instance.Save("TipsG1T0");
            SaveBuy.instance.Save("ADS");
            Assert.Equal(new[] { "TipsG1T0", "ADS" }, SaveBuy.instance.GetBuys());
            UnityEngine.Object.Destroy(Find("SaveBuy"));
            var again = new GameObject("SaveBuy").AddComponent<SaveBuy>();
            Host.Step();
            Assert.Same(again, SaveBuy.instance);
            Assert.Equal(new[] { "TipsG1T0", "ADS" }, again.GetBuys());
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void MoreGamesAndBackToMenu()
        {
            Assert.Contains("[Application.OpenURL] http://" + GameScene.ConfigHost + "/moregames", Out(() => Click("MoreGame")));
            // Going back to the menu loads MenuScene and removes the scene's UI and controller,
            // while PurchaseManager, UnityAD and ADS remain and keep running for five more steps
            // without errors.
            Assert.Contains("[SceneManager.LoadScene] MenuScene", Out(() => Click("BackToMenu")));
            Assert.Null(Find("UICanvas_UIManager"));
            Assert.Null(Find("GameController"));
            Assert.NotNull(Find("PurchaseManager"));
            Assert.NotNull(Find("UnityAD"));
            Assert.NotNull(Find("ADS"));
            Host.Step(5);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void CheckPermission_ChargesFiveOnce_LevelUnlockFree_TooFewRefused()
        {
            // With 4 coins permission is refused and no key is written.
            PlayerPrefs.SetInt("Counts", 4);
            Assert.False(UIManager.CheckPermission(3));
            Assert.Equal(0, PlayerPrefs.GetInt("TipsG1T3"));
            PlayerPrefs.SetInt("Counts", 7);
            // With 7 coins the first call charges 5 and the second call for the same hint is free,
            // leaving 2 coins and one saved record.
            Assert.True(UIManager.CheckPermission(3));
            Assert.True(UIManager.CheckPermission(3));
            Assert.Equal(2, Coins);
            Assert.Equal(new[] { "TipsG1T3" }, SaveBuy.instance.GetBuys());
            // On level 2, owning TipsG2 grants any hint for free.
            Tips.level = 2;
            PlayerPrefs.SetInt("TipsG2", 6);
            Assert.True(UIManager.CheckPermission(0));
            Assert.Equal(2, Coins);
        }

        [Fact]
        public void TipsButton_IgnoredWhileTipsPanelOpensOrIsOpen()
        {
            PlayerPrefs.SetInt("Counts", 10);
            // Repeated clicks while the panel opens or is already open add no second panel and
            // charge 5 only once (10 to 5).
            Click("Tips");
            Click("Tips");
            Host.Wait(0.5f);
            Click("Tips");
            Host.Wait(0.5f);
            Assert.Equal(1, Find("TipsRoot").transform.childCount);
            Assert.Equal(5, Coins);
            Click("BlackBGClose");
            // Reopening after close shows the unlocked hint again at no charge.
            Click("Tips");
            Assert.NotNull(Find("TipsPanel(Clone)"));
            Assert.Equal(5, Coins); // the hint stays unlocked
        }

        [Fact]
        public void Dialogue_ShownOnce_ByTapOrAuto()
        {
            Host.Step(2);
            var tap = Dialogue("Note", 22, false);
            Assert.Null(Find("DialogueMask(Clone)"));
            // A tap-started dialogue plays both lines; afterwards its collider is disabled, so a
            // second tap shows nothing.
            Tap(tap.gameObject);
            Host.Wait(0.2f);
            Click("DialogueMask(Clone)");
            Click("DialogueMask(Clone)");
            Tap(tap.gameObject);
            Host.Wait(0.2f);
            Assert.Null(Find("DialogueMask(Clone)"));
            Assert.False(tap.GetComponent<Collider2D>().enabled);
            // Presetting the seen marker keeps an autoStart dialogue with that name from showing.
            PlayerPrefs.SetString("Talkdialogue", "5");
            Dialogue("Talk", 24, true);
            Assert.Null(Find("DialogueMask(Clone)"));
        }

        [Fact]
        public void Shop_OwnedHintsView_FirstChargeMark_TooFewCoinsMessage()
        {
            // Owning all hints and level 3 turns both buttons into View, and the FirstCharge value
            // removes the first-purchase mark.
            PlayerPrefs.SetInt("AllTipsGet", 6);
            PlayerPrefs.SetInt("TipsG3", 6);
            PlayerPrefs.SetString("FirstCharge", "buy");
            PlayerPrefs.SetInt("Counts", 4);
            UIManager.ShowShopPanel();
            Host.Wait(0.5f);
            Assert.Equal("View", TextOf("AllTipsBuyText"));
            Assert.Equal("View", TextOf("OtherTipsBuyText2"));
            Assert.Equal("Buy\n", TextOf("LevelTipsBuyText"));
            Assert.Null(Find("ShouChong"));
            // With 4 coins, viewing with coins shows a cost message that disappears by itself
            // within about 1.5 s.
            Click("ViewTipsWithGold");
            Host.Wait(1);
            Assert.Equal("Each hint costs 5 coins", TextOf("NotEnoughText"));
            Host.Wait(0.5f);
            Assert.Null(Find("NotEnoughText"));
            Assert.Equal(6, PlayerPrefs.GetInt("TipsG4T52"));
            // Viewing owned level 3 hints opens the tips panel at level 3 with no charge.
            Click("GetOtherTips2");
            Host.Wait(0.5f);
            Assert.Equal(3, Tips.level);
            Assert.NotNull(Find("TipsPanel(Clone)"));
            Assert.Equal(4, Coins);
        }

        [Fact]
        public void Purchases_UnknownIdOrStoreNotReady_GrantNothing_NoUpdatePrompt()
        {
            // With the store ready, no update prompt is shown.
            PurchaseManager.InitGoogleCheckPanel(); // store ready: no prompt
            // A paid purchase of an id that is not in the store leaves LevelOpen2 at 0.
            Pay(() => PurchaseManager.BuyLevels(2));
            Assert.Equal(0, PlayerPrefs.GetInt("LevelOpen2"));
            Assert.False(Spinning);
            // While the store is not ready, even a paid no-ads buy grants nothing and the skip
            // still clears its delegate; googleCheck set to 6 keeps the prompt away.
            PurchaseManager.initFinish = false;
            PurchaseManager.skipDelegate = () => { };
            Pay(PurchaseManager.BuyAD);
            PurchaseManager.BuySkip();
            PurchaseManager.RestoreProducts();
            PlayerPrefs.SetInt("googleCheck", 6);
            PurchaseManager.InitGoogleCheckPanel();
            Host.Step();
            Assert.Null(Find("gotoChina(Clone)"));
            Assert.Equal(0, PlayerPrefs.GetInt("ADS"));
            Assert.Null(PurchaseManager.skipDelegate);
            Assert.False(Spinning);
            PurchaseManager.initFinish = true;
        }

        [Fact]
        public void RewardedVideo_NotReadyPaysNothing_RewardByWatchTimes_Video2After15Minutes()
        {
            // With no video ready, the panel explains this, and Video pays nothing and leaves
            // WatchTimes unchanged.
            UIManager.ShowUnityADPanel();
            Host.Step();
            Assert.Equal("No video is ready yet. Please try again later", TextOf("ExplainText"));
            Click("Video");
            Assert.Equal(0, Coins);
            Assert.Equal(0, PlayerPrefs.GetInt("WatchTimes"));
            Click("BlackBGClose");
            Host.Wait(1);
            // The reward varies: with WatchTimes at 2 it falls between 2 and 4 coins.
            PlayerPrefs.SetInt("WatchTimes", 2);
            UnityAD.instance.ShowRewardedAd(2);
            Host.Step();
            Assert.InRange(Coins, 2, 4);
            // Coins reset to 0, so the result is this reward alone: 4, 6 or 8.
            PlayerPrefs.SetInt("Counts", 0);
            UnityAD.instance.ShowRewardedAd(3);
            Host.Step();
            Assert.Contains(Coins, new[] { 4, 6, 8 });
            // A WatchTime of just now hides Video2; one 16 minutes old shows it again.
            PlayerPrefs.SetString("WatchTime", DateTime.Now.ToString());
            UIManager.ShowUnityADPanel();
            Host.Step();
            Assert.Null(Find("Video2"));
            Assert.Equal("?", TextOf("Count"));
            Click("BlackBGClose");
            PlayerPrefs.SetString("WatchTime", DateTime.Now.AddMinutes(-16).ToString());
            UIManager.ShowUnityADPanel();
            Host.Step();
            Assert.NotNull(Find("Video2"));
        }
    }
}
