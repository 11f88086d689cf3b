// Stand-in for Google Mobile Ads (AdMob): RewardBasedVideoAd, the single rewarded-video ad.
// LoadAd reports OnAdLoaded at once (or OnAdFailedToLoad when MobileAds.NoFill is set); Show on a
// loaded ad counts it in ShowCount and raises OnAdStarted, OnAdRewarded, OnAdClosed in that order,
// after which the ad must be loaded again.

using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd m_Instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance
        {
            get
            {
                return m_Instance;
            }
        }

        private bool m_Loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// How many times the video was shown.
        /// </summary>
        public int ShowCount { get; private set; }

        private RewardBasedVideoAd()
        {
            // A new start of the player begins with an unloaded video and no listeners.
            UnityEngine.Engine.Resetting += () =>
            {
                m_Loaded = false;
                ShowCount = 0;
                OnAdLoaded = null;
                OnAdFailedToLoad = null;
                OnAdStarted = null;
                OnAdRewarded = null;
                OnAdClosed = null;
            };
        }

        public void LoadAd(AdRequest request, string adUnitId)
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
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
