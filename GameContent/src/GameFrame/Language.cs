/*
 * Returns the fixed interface texts in Chinese, Japanese or English, chosen by the device's system
 * language. Every public method passes its three versions to Pick, so adding a language means
 * changing Pick and every caller.
 */
using UnityEngine;

namespace GameFrame
{
    // The panels' texts in Chinese, Japanese or English by the system language.
    public static class Language
    {
        static string Pick(string chinese, string japanese, string english)
        {
            // All three Chinese values count, since the platform may report any of them.
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                return chinese;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                return japanese;
            }
            // Every other language, unknown included, falls back to English.
            return english;
        }

        public static string GetEachTipsText()
        {
            // The coin amounts in these texts are written into the strings themselves.
            return Pick("每个提示需要5金币", "ヒントは1つ5コインです", "Each hint costs 5 coins");
        }

        public static string GetCoins()
        {
            return Pick("获取金币", "コインを入手", "Get coins");
        }

        public static string WatchTipsWithCoins()
        {
            return Pick("用金币查看提示", "コインでヒントを見る", "View hints with coins");
        }

        public static string AllTips()
        {
            return Pick("全部提示（去广告）", "すべてのヒント（広告なし）", "All hints (no ads)");
        }

        /// <summary>
        /// Tips1 to Tips3 are three price labels, 25, 40 and 75 coins, in that order.
        /// </summary>
        public static string Tips1()
        {
            return Pick("25金币", "25コイン", "25 coins");
        }

        public static string Tips2()
        {
            return Pick("40金币", "40コイン", "40 coins");
        }

        public static string Tips3()
        {
            return Pick("75金币", "75コイン", "75 coins");
        }

        public static string GetPurchaseText()
        {
            return Pick("购买", "購入", "Buy");
        }

        public static string GetCheckText()
        {
            return Pick("查看", "見る", "View");
        }

        public static string PJToGetCoins()
        {
            return Pick("评价游戏可得5金币", "評価すると5コインもらえます", "Rate the game to get 5 coins");
        }

        public static string PJToIfYouLike()
        {
            return Pick("喜欢的话请给个评价吧", "気に入ったら評価してください", "If you like the game, please rate it");
        }

        public static string ADNotReady()
        {
            return Pick("视频还没准备好，请稍后再试", "動画の準備ができていません。後でもう一度お試しください", "No video is ready yet. Please try again later");
        }
    }
}
