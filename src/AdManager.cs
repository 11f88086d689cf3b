/*
 * Coordinates three ad providers (the ByteDance bridge, AdMob and Unity Ads) for banners,
 * interstitials and rewarded videos, and pauses or resumes the game around each ad. Init must run
 * once before anything else: it loads ByteDance ads, builds the shared AdMob request, loads AdMob
 * ads, then registers with Unity Ads. Each show method tries ByteDance first, then AdMob, then
 * Unity Ads where that provider offers the format. AdMob and Unity Ads callbacks only push an enum
 * value onto a locked queue. Update drains both queues to pause, resume, pay out rewards and retry
 * failed loads with a doubling delay. The ByteDance handlers call PauseGame or the reward callback
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour,IUnityAdsListener
{
    // Singleton instance.
    private static AdManager m_Instance = null;

    // Singleton instance.
    public static AdManager Instance
    {
        // Created lazily as a component on the GameManager object, so the first access to Instance
        // adds it there and later accesses reuse it.
        get
        {
            if(m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }


    /// <summary>
    /// Events pushed by the AdMob handlers, consumed in arrival order by Update. Every access is
    /// under a lock on the queue itself, because the plugin's callbacks may fire outside Unity's
    /// main thread.
    /// </summary>
    private Queue<MobInfo> m_AdmobInfos = new Queue<MobInfo>();
    private Queue<UnityInfo> m_UnityInfos = new Queue<UnityInfo>();
    /// <summary>
    /// Set by the latest ShowRewardAd call that actually showed an ad. It is invoked on an AdMob
    /// reward, a finished Unity Ads reward placement, or a ByteDance reward.
    /// </summary>
    private System.Action m_RewardVideoFinish;
    private AdRequest m_Request;
    public RewardBasedVideoAd m_RewardVideo;
    public InterstitialAd m_InterVideo;
    public BannerView m_BannerMed;
    public BannerView m_BannerDown;
    /// <summary>
    /// Set to true only when Update handles a load event, and set to false whenever the banner is
    /// rebuilt or fails to load. Each flag therefore says whether the current AdMob banner can be
    /// shown.
    /// </summary>
    public bool m_LoadedMed { get; private set; }
    public bool m_LoadedDown { get; private set; }
    private AdSize m_BannerDownSize;
    private AdSize m_BannerMedSize;

    private bool m_LastShowBDDown;
    private bool m_LastShowBDMed;

    /// <summary>
    /// Retry delays in real seconds, one per AdMob ad kind. Each failed load schedules a retry with
    /// the current value and then doubles it, and a successful load resets it to 3. Consecutive
    /// failures therefore retry after 3, 6, 12 and then 24 seconds.
    /// </summary>
    private int m_BannerMedDelayTime = 3;
    private int m_RewardVideoDelayTime = 3;
    private int m_InterVideoDelayTime = 3;
    private int m_BannerDownDelayTime = 3;

    /// <summary>
    /// Scaled seconds since the last interstitial; ShowInter requires at least 300. Update adds
    /// Time.deltaTime, so time spent with timeScale at 0 does not count.
    /// </summary>
    private float m_Timer = 0;
    /// <summary>
    /// When false, PauseGame still freezes time and sound but opens no pause window.
    /// </summary>
    internal bool m_ShowPause = false;

    /// <summary>
    /// Suppresses the pause window for the given number of seconds. The delay uses real time
    /// because timeScale may already be 0 while waiting.
    /// </summary>
    public void DelayPause(int time)
    {
        m_ShowPause = false;
        CoroutineManager.Instance.DelayRealTime(time,()=> { m_ShowPause = true; });
    }

    /// <summary>
    /// Going to the background pauses the game and may open the pause window. Coming back resumes
    /// time only if that window is not open.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        PauseGame(pauseStatus);
    }

    /// <summary>
    /// 暂停游戏逻辑
    /// </summary>
    /// <param name="value">暂停|开始</param>
    private void PauseGame(bool value)
    {
        // Sound and time stop in every case. The checks below only decide whether the pause window
        // opens, and it never opens over an active result window.
        if (value)
        {
            SoundManager.Instance.Mute(true);
            Time.timeScale = 0f;

            if (!m_ShowPause)
            {
                return;
            }

            var window = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
            if (window != null && window.gameObject.activeInHierarchy)
            {
                return;
            }
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        }
        else
        {
            SoundManager.Instance.Mute(false);
            // While the pause window is showing, time stays frozen so the player resumes from that
            // window instead.
            var window = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
            if (window != null && window.gameObject.activeInHierarchy)
            {
                return;
            }
            Time.timeScale = 1;
        }
    }

    private void Update()
    {
        // Events are drained while holding the lock, so every handler below runs inside Update on
        // the main thread.
        lock (m_AdmobInfos)
        {
            while (m_AdmobInfos.Count > 0)
            {
                switch (m_AdmobInfos.Dequeue())
                {
                    case MobInfo.RewardStart:
                        PauseGame(true);
                        break;

                    case MobInfo.RewardClosed:
                        PauseGame(false);
                        // Reloads through the existing object with LoadAd rather than
                        // LoadRewardVideo, which would subscribe the handlers a second time.
                        m_RewardVideo.LoadAd(m_Request, AppConst.AdMobRewardID);
                        break;

                    case MobInfo.Reward:
                        if (m_RewardVideoFinish != null)
                        {
                            m_RewardVideoFinish();
                        }
                        break;

                    case MobInfo.RewardLoaded:
                        m_RewardVideoDelayTime = 3;
                        break;

                    case MobInfo.RewardLoadFailed:
                        // Uses a real-time delay so the retry still runs while timeScale is 0.
                        CoroutineManager.Instance.DelayRealTime(m_RewardVideoDelayTime,()=>
                        {
                            m_RewardVideo.LoadAd(m_Request, AppConst.AdMobRewardID);
                        });
                        m_RewardVideoDelayTime *= 2;
                        break;

                    case MobInfo.InterStart:
                        PauseGame(true);
                        break;

                    case MobInfo.InterClosed:
                        PauseGame(false);
                        // Reuses the same InterstitialAd for the next load; LoadInter would build
                        // a new object and subscribe its handlers again.
                        m_InterVideo.LoadAd(m_Request);
                        break;

                    case MobInfo.InterLoaded:
                        m_InterVideoDelayTime = 3;
                        break;

                    case MobInfo.InterLoadFailed:
                        CoroutineManager.Instance.DelayRealTime(m_InterVideoDelayTime, () =>
                        {
                            m_InterVideo.LoadAd(m_Request);
                        });
                        m_InterVideoDelayTime *= 2;
                        break;

                    case MobInfo.BannerDownLoaded:
                        m_LoadedDown = true;
                        m_BannerDownDelayTime = 3;
                        break;

                    case MobInfo.BannerDownLoadFailed:
                        m_LoadedDown = false;
                        CoroutineManager.Instance.DelayRealTime(m_BannerDownDelayTime, () =>
                        {
                            // LoadBannerDown destroys the failed view and builds a fresh one,
                            // rather than reloading the old one.
                            LoadBannerDown();
                        });
                        m_BannerDownDelayTime *= 2;
                        break;

                    case MobInfo.BannerMedLoaded:
                        m_LoadedMed = true;
                        m_BannerMedDelayTime = 3;
                        break;

                    case MobInfo.BannerMedLoadFailed:
                        m_LoadedMed = false;
                        CoroutineManager.Instance.DelayRealTime(m_BannerMedDelayTime, () =>
                        {
                            LoadBannerMed();
                        });
                        m_BannerMedDelayTime *= 2;
                        break;
                }
            }
        }
        lock(m_UnityInfos)
        {
            while (m_UnityInfos.Count>0)
            {
                switch (m_UnityInfos.Dequeue())
                {
                    // An error, or a reward placement that did not finish, only resumes the game.
                    // Only RewardFinish pays out the reward.
                    case UnityInfo.DidError:
                        PauseGame(false);
                        break;

                    case UnityInfo.InterFinish:
                        PauseGame(false);
                        break;

                    case UnityInfo.RewardFinish:
                        PauseGame(false);

                        if (m_RewardVideoFinish != null)
                        {
                            m_RewardVideoFinish();
                        }
                        break;
                }
            }
        }
        m_Timer += Time.deltaTime;

        // With no connection and a stored current level above 2, this closes the pause window and
        // opens the no-network window, hiding the medium banner first. The check runs every frame,
        // so the window reopens until the connection returns.
        if (Application.internetReachability == NetworkReachability.NotReachable && Extension.ToInt(GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow)) > 2)
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Pause);
            var window = WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
            if (window != null && window.gameObject.activeInHierarchy)
            {
                return;
            }
            Instance.HideBannerMed();
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowLackNet();
        }
    }

    /// <summary>
    /// AdMob callback events, as queued for Update.
    /// </summary>
    private enum MobInfo
    {
        RewardStart = 0,
        RewardClosed = 1,
        Reward = 2,
        RewardLoadFailed = 3,
        RewardLoaded = 4,

        InterStart = 5,
        InterClosed = 6,
        InterLoadFailed = 7,
        InterLoaded = 8,

        BannerDownLoaded = 9,
        BannerDownLoadFailed = 10,
        BannerMedLoaded = 11,
        BannerMedLoadFailed = 12
    }

    /// <summary>
    /// Unity Ads results, as queued for Update. InterFinish also covers a reward placement that was
    /// not watched to the end.
    /// </summary>
    private enum UnityInfo
    {
        DidError = 0,

        InterFinish = 1,

        RewardFinish = 2
    }

    /// <summary>
    /// Must run before any load or show call, because m_Request, which every AdMob load uses, is
    /// built here ahead of those loads. The ByteDance medium banner is 703 by 586 times the UI ad
    /// scale, truncated: a scale of 1.5 gives 1054 by 879. DelayPause(5) keeps the pause window
    /// from opening during the first five real seconds.
    /// </summary>
    public void Init()
    {
        ByteDanceManager.Init(AppConst.ByteDanceAppID, AppConst.ByteDanceAppName, false);
        ByteDanceManager.LoadBanner(AppConst.ByteDanceMedID, (int)(703f* UIRoot.Instance.m_AdScale), (int)(586f * UIRoot.Instance.m_AdScale), 0, 0);
        m_BannerDownSize = AdSize.Banner;
        m_BannerMedSize = AdSize.MediumRectangle;
        ByteDanceManager.LoadRewardVideo(AppConst.ByteDanceRewardVideoID,1);
        ByteDanceManager.LoadInterVideo(AppConst.ByteDanceInterID, 1);
        MobileAds.Initialize(AppConst.AdMobID);
        m_Request = new AdRequest.Builder().Build();
        LoadBannerMed();
        LoadRewardVideo();
        LoadInter();

        Advertisement.Initialize(AppConst.UnityAdId,false);
        Advertisement.AddListener(this);
        DelayPause(5);
    }

    #region 视频

    public void LoadRewardVideo()
    {
        // RewardBasedVideoAd.Instance is the plugin's single shared object, so the handlers
        // subscribed here stay attached across later reloads.
        m_RewardVideo = RewardBasedVideoAd.Instance;

        m_RewardVideo.OnAdStarted += OnMobRewardStart;
        m_RewardVideo.OnAdClosed += OnMobRewardClosed;
        m_RewardVideo.OnAdRewarded += OnMobReward;
        m_RewardVideo.OnAdFailedToLoad += OnMobRewardLoadFailed;
        m_RewardVideo.OnAdLoaded += OnMobRewardLoaded;
        m_RewardVideo.LoadAd(m_Request, AppConst.AdMobRewardID);
    }

    public void LoadInter()
    {
        m_InterVideo = new InterstitialAd(AppConst.AdMobInterID);
        m_InterVideo.OnAdOpening += OnMobInterStart;
        m_InterVideo.OnAdClosed += OnMobInterClosed;
        m_InterVideo.OnAdFailedToLoad += OnMobInterLoadFailed;
        m_InterVideo.OnAdLoaded += OnMobInterLoaded;
        m_InterVideo.LoadAd(m_Request);
    }
    #endregion

    #region 横幅

    /// <summary>
    /// Destroys any previous view, loads a new one and hides it at once, so it stays invisible
    /// until ShowBannerMed. m_LoadedMed becomes true only when Update handles the load event.
    /// </summary>
    public void LoadBannerMed()
    {
        m_LoadedMed = false;
        if (m_BannerMed != null)
        {
            m_BannerMed.Destroy();
        }
        m_BannerMed = new BannerView(AppConst.AdMobBannerMedID, m_BannerMedSize, AdPosition.Center);
        m_BannerMed.OnAdLoaded += OnMobBannerMedLoaded;
        m_BannerMed.OnAdFailedToLoad += OnMobBannerMedLoadFailed;
        m_BannerMed.LoadAd(m_Request);
        m_BannerMed.Hide();
    }

    public void LoadBannerDown()
    {
        m_LoadedDown = false;
        if(m_BannerDown!=null)
        {
            m_BannerDown.Destroy();
        }
        m_BannerDown = new BannerView(AppConst.AdMobBannerDownID, m_BannerDownSize, AdPosition.Bottom);
        m_BannerDown.OnAdLoaded += OnMobBannerDownLoaded;
        m_BannerDown.OnAdFailedToLoad += OnMobBannerDownLoadFailed;
        m_BannerDown.LoadAd(m_Request);
        m_BannerDown.Hide();
    }

    /// <summary>
    /// True if either ByteDance or AdMob has a medium banner ready.
    /// </summary>
    public bool CouldShowAnyMed()
    {
        if (ByteDanceManager.CouldShowBanner(AppConst.ByteDanceMedID))
        {
            return true;
        }
        if (m_LoadedMed)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries ByteDance first. If ByteDance shows nothing, the AdMob banner is shown only if it has
    /// loaded. Returns true when either provider showed a banner and false when neither could.
    /// </summary>
    public bool ShowBannerDown()
    {
        if (!ByteDanceManager.ShowBanner(AppConst.ByteDanceDownID))
        {
            if (m_LoadedDown)
            {
                m_BannerDown.Show();
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public bool ShowBannerMed()
    {
        if (!ByteDanceManager.ShowBanner(AppConst.ByteDanceMedID))
        {
            if (m_LoadedMed)
            {
                m_BannerMed.Show();
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Hides the banners of both providers, since either one may be the banner on screen.
    /// </summary>
    public void HideBannerDown()
    {
        if(m_BannerDown!=null)
        {
            m_BannerDown.Hide();
        }
        ByteDanceManager.HideBanner(AppConst.ByteDanceDownID);
    }

    public void HideBannerMed()
    {
        if(m_BannerMed!=null)
        {
            m_BannerMed.Hide();
        }
        ByteDanceManager.HideBanner(AppConst.ByteDanceMedID);
    }
    #endregion

    /// <summary>
    /// Does nothing when the remove-ads flag is stored or fewer than 300 timer seconds have passed.
    /// Tries ByteDance, then AdMob, then Unity Ads. When none is ready it returns without resetting
    /// the timer or pausing. When an ad shows, the timer restarts and the game pauses until a close
    /// or finish event resumes it.
    /// </summary>
    public void ShowInter()
    {
        if(Extension.ToBool(GameDataManager.GetSerializeData(AppConst.GameGlobalFile,AppConst.KeyRemoveAD)))
        {
            return;
        }

        if(m_Timer<300)
        {
            return;
        }
        if (!ByteDanceManager.ShowInter(AppConst.ByteDanceInterID))
        {
            if (m_InterVideo.IsLoaded())
            {
                m_InterVideo.Show();
            }
            else if (Advertisement.IsReady(AppConst.UnityInterPlaceId))
            {
                Advertisement.Show(AppConst.UnityInterPlaceId);
            }
            else
            {
                return;
            }
        }

        m_Timer = 0;
        PauseGame(true);
    }

    /// <summary>
    /// 显示激励视频
    /// </summary>
    /// <param name="FinishCallBack">继续按钮回调</param>
    public void ShowRewardAd(System.Action FinishCallBack=null)
    {
        // Uses the same provider order as ShowInter but has no cooldown. If no ad is ready, it
        // shows the lack-of-ad message and leaves the previously stored callback in place.
        // Otherwise the new callback is stored and the game pauses.
        if(!ByteDanceManager.ShowReward(AppConst.ByteDanceRewardVideoID))
        {
            if (m_RewardVideo.IsLoaded())
            {
                m_RewardVideo.Show();
            }
            else if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
            {
                Advertisement.Show(AppConst.UnityRewardPlaceId);
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowLackAD();
                return;
            }
        }
        m_RewardVideoFinish = FinishCallBack;
        PauseGame(true);
    }

    #region unity

    public void OnUnityAdsReady(string placementId)
    {

    }

    public void OnUnityAdsDidError(string message)
    {
        lock (m_UnityInfos)
        {
            m_UnityInfos.Enqueue(UnityInfo.DidError);
        }
    }

    public void OnUnityAdsDidStart(string placementId)
    {
    }

    /// <summary>
    /// Only a Finished result on the reward placement grants the reward. Skipped or failed reward
    /// views, and every other placement, only resume the game.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        if(placementId.Equals(AppConst.UnityRewardPlaceId))
        {
            if (showResult == ShowResult.Finished)
            {
                lock (m_UnityInfos)
                {
                    m_UnityInfos.Enqueue(UnityInfo.RewardFinish);
                }
            }
            else
            {
                lock (m_UnityInfos)
                {
                    m_UnityInfos.Enqueue(UnityInfo.InterFinish);
                }
            }
        }
        else
        {
            lock (m_UnityInfos)
            {
                m_UnityInfos.Enqueue(UnityInfo.InterFinish);
            }
        }
    }

    #endregion

    #region Admob

    /// <summary>
    /// Each AdMob handler only enqueues its event under the lock, and Update does the actual work.
    /// </summary>
    public void OnMobRewardStart(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardStart);
        }
    }

    public void OnMobRewardClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardClosed);
        }
    }

    public void OnMobReward(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.Reward);
        }
    }

    public void OnMobRewardLoaded(object sender, EventArgs args)
    {
        lock(m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoaded);
        }
    }

    public void OnMobRewardLoadFailed(object sender,EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoadFailed);
        }
    }

    public void OnMobInterStart(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterStart);
        }
    }

    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoaded);
        }
    }

    public void OnMobInterClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterClosed);
        }
    }

    public void OnMobInterLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoadFailed);
        }
    }

    public void OnMobBannerDownLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoaded);
        }
    }

    public void OnMobBannerDownLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoadFailed);
        }
    }

    public void OnMobBannerMedLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded);
        }
    }

    public void OnMobBannerMedLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed);
        }
    }
    #endregion

    #region ByteDance
    /// <summary>
    /// The ByteDance handlers act at once, without going through the queues.
    /// </summary>
    public void OnByteDanceVideoStart(string codeId)
    {
        PauseGame(true);
    }

    public void OnByteDanceVideoClose(string codeId)
    {
        PauseGame(false);
    }

    public void OnByteDanceReward(string codeId)
    {
        if(m_RewardVideoFinish!=null)
        {
            m_RewardVideoFinish();
        }
    }
    #endregion
}
