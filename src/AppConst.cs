/*
 * Holds the game's shared constants as static readonly fields, so nothing here needs an instance
 * even though the class derives from MonoBehaviour. The Key* strings are entry names that other
 * classes pass to GameDataManager.GetSerializeData and SetSerializeData, always together with
 * GameGlobalFile as the file name. The remaining strings are store links and ad-network
 * identifiers.
 */
using UnityEngine;

public class AppConst : MonoBehaviour
{
    #region App预处理
    /// <summary>
    /// Switches that other code reads to hide the store, more-games and rating entries; because
    /// they are readonly rather than const, they are fixed when the type initializes.
    /// </summary>
    public static readonly bool HideStore = true;
    public static readonly bool HideMoreGame = false;
    public static readonly bool HideAppraise = false;
    #endregion
    public static readonly float ResultTweenerTime = 1;
    /// <summary>
    /// Renaming any key string makes values saved under the old name unreachable, and lookups then
    /// fall back to their defaults.
    /// </summary>
    public static readonly string KeyCoTop = "ShowTop";
    public static readonly string KeyLevelNow = "LevelNow";
    public static readonly string KeyTipAD = "TipAD";
    public static readonly string KeyLanguage = "Language";
    public static readonly string KeyShake = "Shake";
    public static readonly string KeySoundBGM = "SoundBGM";
    public static readonly string KeySoundEffect = "SoundEffect";
    public static readonly string KeyGetHint = "GetHint";
    public static readonly string KeyRemoveAD = "RemoveAD";
    public static readonly string KeyAppraise = "Appraise";
    public static readonly string KeyGuide = "Guide";
    public static readonly string GameGlobalFile = "GameGlobal";
    /// <summary>
    /// Placement names passed to the Unity Ads SDK, one for rewarded videos and one for
    /// interstitial videos.
    /// </summary>
    public static readonly string UnityRewardPlaceId = "rewardedVideo";
    public static readonly string UnityInterPlaceId = "video";
    public static readonly string LikeUrl = "https://www.taptap.com/app/APP_ID";
    public static readonly string MoreGameUrl = "https://www.taptap.com/developer/DEVELOPER_ID";
    public static readonly string UnityAdId = "UNITY_ADS_GAME_ID";
    public static readonly string AdMobID = "ADMOB_APP_ID";
    public static readonly string AdMobBannerDownID = "";
    public static readonly string AdMobBannerMedID = "ADMOB_BANNER_MED_ID";
    public static readonly string AdMobInterID = "ADMOB_INTERSTITIAL_ID";
    public static readonly string AdMobRewardID = "ADMOB_REWARD_ID";
    public static readonly string ByteDanceAppID = "BYTEDANCE_APP_ID";
    public static readonly string ByteDanceAppName = "暑假是不可能写作业的！_android";
    public static readonly string ByteDanceDownID = "";
    public static readonly string ByteDanceMedID = "BYTEDANCE_MED_ID";
    public static readonly string ByteDanceInterID = "BYTEDANCE_INTER_ID";
    public static readonly string ByteDanceRewardVideoID = "BYTEDANCE_REWARD_VIDEO_ID";
}
