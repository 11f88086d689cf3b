// Stand-in for Google Mobile Ads (AdMob): MobileAds, the SDK's entry point. No network is reached;
// NoFill is the switch that the host or a test sets to make every ad load fail.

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
    }
}
