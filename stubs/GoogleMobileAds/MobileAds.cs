// Stand-in for Google Mobile Ads (AdMob): MobileAds, the SDK's entry point. No network is reached;
// NoFill is the switch that the host or a test sets to make every ad load fail.

using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// When true, every LoadAd reports OnAdFailedToLoad and the ad stays unloaded. Default false.
        /// </summary>
        public static bool NoFill { get; set; }

        static MobileAds()
        {
            UnityEngine.Engine.Resetting += () => NoFill = false;
        }

        public static void Initialize(string appId)
        {
        }

        /// <summary>Answers an ad's load through its own events; true when the ad is filled.</summary>
        internal static bool AnswerLoad(object ad, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (NoFill)
            {
                failed?.Invoke(ad, new AdFailedToLoadEventArgs());
                return false;
            }
            loaded?.Invoke(ad, EventArgs.Empty);
            return true;
        }
    }
}
