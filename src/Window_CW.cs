/*
 * Modal message box that pauses game time while open. It shows either a single confirm button or
 * Yes and No, and each button runs its stored callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class Window_CW : WindowBase
{
    public Text m_CWContent;
    public GameObject m_BtnNoGo;
    private Action m_YesCallback;
    internal Action m_NoCallback;

    public override void OnOpen()
    {
        base.OnOpen();
        Time.timeScale = 0;
    }

    public override void OnClose()
    {
        Time.timeScale = 1;
        base.OnClose();
    }

    public void Btn_CWYes()
    {
        // OnClose runs before the callback, so timeScale is already 1 when the callback starts;
        // ShowAppraise's action sets it back to 0.
        OnClose();
        m_YesCallback?.Invoke();
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }

    public void Btn_CWNo()
    {
        OnClose();
        m_NoCallback?.Invoke();
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }

    void OpenCWOk()
    {
        m_BtnNoGo.SetActive(false);
        // Both callbacks are cleared on every show so an earlier dialog's actions cannot fire.
        m_YesCallback = m_NoCallback = null;
    }

    void OpenCWYesNo()
    {
        m_BtnNoGo.SetActive(true);
        m_YesCallback = m_NoCallback = null;
    }

    public void ShowLackNet()
    {
        OpenCWOk();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtLackNet);
    }

    public void ShowLackAD()
    {
        OpenCWOk();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtLackAD);
    }

    public void ShowWatchAD(string keyName, Action yesCallback)
    {
        OpenCWYesNo();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtWatchAD);
        m_YesCallback = () =>
        {
            // Yes records the KeyTipAD flag as "True" and then plays a reward ad, passing
            // yesCallback to it.
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyTipAD, true.ToString());
            AdManager.Instance.ShowRewardAd(yesCallback);
        };
    }

    public void ShowAppraise(string keyName, Action yesCallback)
    {
        OpenCWYesNo();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtAppraise);
        m_YesCallback = () =>
        {
            // Keeps game time paused, opens the configured page, then calls yesCallback after 1
            // second through DelayRealTime.
            Time.timeScale = 0;
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyAppraise, true.ToString());
            float time = 1f;
            Application.OpenURL(AppConst.LikeUrl);
            CoroutineManager.Instance.DelayRealTime(time, yesCallback);
        };
    }
}
