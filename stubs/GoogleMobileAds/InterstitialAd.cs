// Stand-in for Google Mobile Ads (AdMob): InterstitialAd. LoadAd reports OnAdLoaded at once (or
// OnAdFailedToLoad when MobileAds.NoFill is set); Show on a loaded ad counts it in ShowCount and
// raises OnAdOpening then OnAdClosed, after which the ad must be loaded again.

using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool m_Loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// How many times this ad was shown.
        /// </summary>
        public int ShowCount { get; private set; }

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = MobileAds.AnswerLoad(this, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            ShowCount++;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
