/*
 * Shows one picture-and-text hint at a time for the current level, keyed by level name + "H" +
 * step. A hint is shown only if a global unlock flag or its own per-hint flag is saved. Otherwise
 * the window closes and asks for a reward ad or a dialog, and the callback saves the flag and
 * tries again. Game time is frozen while a hint is visible and restored on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Hint : WindowBase
{
    public Image m_HintPic;

    public Image[] m_NextPrevs;

    public Image m_WatchADSign;

    public Text m_HintText;

    private Window_Game m_WindowGame;

    private string m_LevelName;

    private int m_HintIndex;

    private int m_HintMax;

    public override void Init()
    {
        base.Init();
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);
    }

    public override void OnOpen()
    {
        // If a level is running, hints start at its current step. Otherwise they start at 0, using
        // the level prefab for the selected page.
        LevelBase levelBase = m_WindowGame.m_LevelNow;
        if (levelBase == null)
        {
            GameObject gameObject = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "L" + m_WindowGame.m_LevelIndex);
            if (gameObject == null)
            {
                return;
            }
            levelBase = gameObject.GetComponent<LevelBase>();
            m_HintIndex = 0;
        }
        else
        {
            m_HintIndex = levelBase.m_StepNow;
        }
        m_LevelName = levelBase.m_LevelName;
        m_HintMax = levelBase.m_StepMax;
        RefreshHint();
    }

    public override void OnClose()
    {
        base.OnClose();
        Time.timeScale = 1f;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyGuide, true.ToString());
    }

    public void GetHintCallback(string keyName)
    {
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, keyName, true.ToString());
        RefreshHint();
    }

    public void RefreshHint()
    {
        string keyName = m_LevelName + "H" + m_HintIndex;
        if (!GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyGetHint, string.Empty).ToBool() && !GameDataManager.GetSerializeData(AppConst.GameGlobalFile, keyName, string.Empty).ToBool())
        {
            // A locked hint closes the window instead of opening it. The ad or dialog below
            // unlocks the hint through GetHintCallback.
            OnClose();
            if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyTipAD, string.Empty).ToBool())
            {
                // With KeyTipAD set, the reward ad plays directly if HideAppraise or KeyAppraise
                // is set; otherwise the appraise dialog is shown. Without KeyTipAD, the watch-ad
                // dialog is shown.
                if (AppConst.HideAppraise)
                {
                    AdManager.Instance.ShowRewardAd(delegate
                    {
                        GetHintCallback(keyName);
                    });
                }
                else if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyAppraise, string.Empty).ToBool())
                {
                    AdManager.Instance.ShowRewardAd(delegate
                    {
                        GetHintCallback(keyName);
                    });
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraise(keyName, delegate
                    {
                        GetHintCallback(keyName);
                    });
                }
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchAD(keyName, delegate
                {
                    GetHintCallback(keyName);
                });
            }
            return;
        }
        m_HintPic.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, keyName);
        m_HintText.text = LanguageManager.Instance.GetLanguage(keyName);
        if (m_HintIndex <= 0)
        {
            m_NextPrevs[1].enabled = false;
        }
        else
        {
            m_NextPrevs[1].enabled = true;
        }
        // For example, with m_HintMax = 3, index 2 hides the forward arrow and ad sign. Index 1
        // shows the arrow, plus the ad sign if hint "H2" is still locked.
        if (m_HintIndex >= m_HintMax - 1)
        {
            m_NextPrevs[0].enabled = m_WatchADSign.enabled = false;
        }
        else
        {
            m_NextPrevs[0].enabled = true;
            if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyGetHint, string.Empty).ToBool())
            {
                m_WatchADSign.enabled = false;
            }
            else if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, m_LevelName + "H" + (m_HintIndex + 1), string.Empty).ToBool())
            {
                m_WatchADSign.enabled = false;
            }
            else
            {
                m_WatchADSign.enabled = true;
            }
        }
        // base.OnOpen runs only here, so the window becomes visible only when an unlocked hint is
        // displayed.
        Time.timeScale = 0f;
        base.OnOpen();
    }

    public void Btn_NextPrev(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // Stepping onto a locked hint keeps the new index, so the unlock callback then shows that
        // hint.
        m_HintIndex += index;
        RefreshHint();
    }
}
