using UnityEngine;
using UnityAdvertisements;
using AdNetwork;

namespace GameFrame
{
    // The second ad provider: banner, interstitial and rewarded video, joined with the
    // Advertisements part. Gone for good after the no-ads purchase (PlayerPrefs "ADS" 6).
    public class ADS : MonoBehaviour
    {
        public static ADS instance;
        public static bool interstitialLoad;
        // Seconds after a rewarded video with no interstitial.
        const int InterstitialGap = 30;
        // Time.time of the last rewarded video (UnityAD sets it).
        public int timePass = -InterstitialGap;
        public RewardedVideoAd advertisement;
        BannerAd banner;
        InterstitialAd interstitial;

        // Use this for initialization
        void Start()
        {
            if (PlayerPrefs.GetInt("ADS") == 6 || (instance != null && instance != this))
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            Advertisements.Load();
            if (!Advertisements.isLoaded)
            {
                return;
            }
            banner = new BannerAd(Advertisements.Generate());
            interstitial = new InterstitialAd(Advertisements.Obsloute());
            advertisement = new RewardedVideoAd(Advertisements.Obsloute());
            banner.Load();
            interstitial.Load();
            advertisement.Load();
            InvokeRepeating("CheckLoaded", 1, 5);
        }

        // Shows the banner once it loads, and asks again for the ads that were shown.
        void CheckLoaded()
        {
            if (banner.IsLoaded())
            {
                banner.Show();
            }
            if (!interstitial.IsLoaded())
            {
                interstitial.Load();
            }
            if (!advertisement.IsLoaded())
            {
                advertisement.Load();
            }
            interstitialLoad = interstitial.IsLoaded();
        }

        public static bool advertisementLoad()
        {
            return instance != null && instance.advertisement != null && instance.advertisement.IsLoaded();
        }

        public void ShowInterstitial()
        {
            if (interstitial == null || Time.time - timePass < InterstitialGap)
            {
                return;
            }
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                interstitialLoad = false;
            }
        }

        public void HideBanner()
        {
            if (banner != null)
            {
                banner.Hide();
            }
        }

        void OnDestroy()
        {
            if ((object)instance == this)
            {
                interstitialLoad = false;
            }
        }
    }
}
