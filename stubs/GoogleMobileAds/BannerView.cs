// Stand-in for Google Mobile Ads (AdMob): BannerView. LoadAd reports OnAdLoaded at once (or
// OnAdFailedToLoad when MobileAds.NoFill is set); Show/Hide/Destroy only change IsShowing, which the
// host reads to know whether the banner is on screen.

using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// True between Show and the next Hide or Destroy.
        /// </summary>
        public bool IsShowing { get; private set; }

        /// <summary>
        /// position is the game's GoogleMobileAds.Api.AdPosition, which lives in the game's own
        /// sources (this assembly cannot name it), so it is taken as its base type System.Enum.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            MobileAds.AnswerLoad(this, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show()
        {
            IsShowing = true;
        }

        public void Hide()
        {
            IsShowing = false;
        }

        public void Destroy()
        {
            IsShowing = false;
        }
    }
}
