// Plain stand-in for the second ad network's SDK (not its code): ads made with a unit id that
// load, show and hide. It serves no ad unless a test turns AdServer.fill on.
using System;

namespace AdNetwork
{
    public static class AdServer
    {
        // For tests: while false (the default) no ad ever loads.
        public static bool fill = false;
    }

    public abstract class Ad
    {
        public readonly string unitId;
        bool requested;
        protected bool showing;

        protected Ad(string unitId)
        {
            this.unitId = unitId;
        }

        // Asks for an ad; it is there once the network fills.
        public void Load()
        {
            requested = true;
        }

        public bool IsLoaded()
        {
            return requested && AdServer.fill;
        }

        // Shows a loaded ad once (the next one needs Load again); without one it does nothing.
        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            requested = false;
            showing = true;
            Console.WriteLine("[ad network] " + GetType().Name + " shown (" + unitId + ")");
        }
    }

    public class BannerAd : Ad
    {
        public BannerAd(string unitId) : base(unitId)
        {
        }

        public void Hide()
        {
            if (showing)
            {
                showing = false;
                Console.WriteLine("[ad network] banner hidden (" + unitId + ")");
            }
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string unitId) : base(unitId)
        {
        }
    }

    public class RewardedVideoAd : Ad
    {
        public RewardedVideoAd(string unitId) : base(unitId)
        {
        }
    }
}
