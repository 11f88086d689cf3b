/* LanguageID - 语言ID
 * 规则：
 *
 * 100 - 按钮按键
 * 200 - 弹窗
 * 300 - 游戏内文本
 */
public enum LanguageID
{
    /// <summary>
    /// Button label ids run from 100 to 105, each set explicitly.
    /// </summary>
    BtnLanguage = 100,
    BtnOK = 101,
    BtnCancel = 102,
    BtnGetHint = 103,
    BtnRemoveAD = 104,
    BtnRestorePurchase = 105,

    /// <summary>
    /// Popup message ids run from 200 to 207.
    /// </summary>
    TxtPurchaseSuccess = 200,
    TxtPurchaseFailed = 201,
    TxtRestoreSuccess = 202,
    TxtRestoreFailed = 203,
    TxtWatchAD = 204,
    TxtLackAD = 205,
    TxtLackNet = 206,
    TxtAppraise = 207,

    /// <summary>
    /// Window_Result looks up the text keys "301" and "300", which are GameFailed1 and
    /// GameSuccess1, so these numbers must not change.
    /// </summary>
    GameSuccess1 = 300,
    GameFailed1 = 301,
    GameTarget = 302,
    GameRestart = 303,
    GameOther = 304,
    GameMoreGame = 305,
    GameLevelName = 306,
    GameLackAchieve = 307,
    GameNext = 308,
    GameAchieve = 309,
    GameGuide = 310,
}
