/*
 * Runs this level's endings. SetL25Debris checks whether the SetL25Rope operation is recorded in
 * m_OperationDic; if so it plays a long closing sequence, otherwise it takes a failure path.
 * HomeworkClick is a separate failure path. Btn_Finsh and Btn_Share are the buttons left once the
 * closing sequence ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Coffee.UIExtensions;

/// <summary>
/// Level25.cs
/// Date 2022/09/23 23:54:23
/// 到此为止
/// </summary>

public class Level25 : LevelBase
{
    public Image m_TVOpen;
    public Image[] m_RoleAs;
    public Image m_Debris;
    public Image m_HomeworkMask;
    public Image[] m_Finals;
    public Text[] m_FinalTexts;
    public UIEffectCapturedImage m_Capture;
    public RectTransform[] m_ChatTrans;

    /// <summary>
    /// 点击碎片
    /// </summary>
    public void SetL25Debris()
    {
        // SetL25Rope itself only plays a sound, so this branch is chosen only by whether
        // m_OperationDic holds the SetL25Rope key.
        if (m_OperationDic.ContainsKey("SetL25Rope"))
        {
            // Input stays blocked for the whole closing sequence and is released only in its last
            // callback.
            UIRoot.Instance.m_LoadingBG.raycastTarget = true;
            GetAchieve(0);
            m_RoleAs[0].enabled = false;
            m_Debris.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_wang2, 1);
            m_RoleAs[4].gameObject.SetActive(true);
            // Stops any tweens on the pointer before the level panel is moved.
            m_WindowGame.m_PointerTrans.DOKill();
            DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
            {
                m_WindowGame.MoveLevelPanel(2);
                SoundManager.Instance.PlayEffect(SoundName.effect_cry, 1);
                m_WindowGame.m_UITopTrans.anchoredPosition = new Vector2(m_WindowGame.m_UITopTrans.anchoredPosition.x, 2000);
                m_WindowBag.m_FullScreenSizeTrans[0].anchoredPosition = new Vector2(m_WindowBag.m_FullScreenSizeTrans[0].anchoredPosition.x, -2000);
                // The top bar and bag are moved off screen and both level navigation buttons are
                // disabled, so the player cannot leave during the ending.
                m_WindowGame.m_LevelNextPrevs[0].enabled = m_WindowGame.m_LevelNextPrevs[1].enabled = false;
            }).Append(m_ChatTrans[0].DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack)).AppendInterval(1).Append(m_ChatTrans[1].DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack))
                .AppendInterval(1).AppendCallback(()=> 
                {
                    // Plays just before the next step, which types localized text 417 over 2 s;
                    // Replace turns each literal backslash-n pair in that text into a real line
                    // break.
                    SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1);
                })
                .Append(m_LnaguageTexts[1].DOText(LanguageManager.Instance.GetLanguage("417").Replace(@"\n", "\n"), 2).SetEase(Ease.Linear))
                .AppendInterval(0.5f).AppendCallback(() =>
                {
                    m_ChatTrans[0].gameObject.SetActive(false);
                    m_RoleAs[4].gameObject.SetActive(false);
                    m_RoleAs[5].enabled = true;
                    // Clearing the loading background here lets it fade in from clear to full
                    // alpha later, after the captured image has faded in over 3 s.
                    UIRoot.Instance.m_LoadingBG.color = Color.clear;
                    SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
                }).AppendInterval(0.25f).AppendCallback(() =>
                {
                    m_Capture.enabled = true;
                }).Append(m_Capture.DOFade(1, 3)).AppendInterval(0.25f).Append(UIRoot.Instance.m_LoadingBG.DOFade(1, 1)).AppendCallback(() =>
                {
                    m_Capture.color = Color.black;
                    UIRoot.Instance.m_LoadingBG.color = new Color(1, 1, 1, 0);
                }).AppendInterval(1).Append(m_FinalTexts[0].DOText(LanguageManager.Instance.GetLanguage("418"), 1).SetEase(Ease.Linear)).AppendCallback(() =>
                {
                    // The opening and closing quote marks are set instantly, between the typed
                    // lines, so the lines typed into text slots 2 to 4 appear between them.
                    m_FinalTexts[1].text = "『";
                }).AppendInterval(0.5f).Append(m_FinalTexts[2].DOText(LanguageManager.Instance.GetLanguage("419"), 1).SetEase(Ease.Linear)).AppendInterval(0.5f).
                Append(m_FinalTexts[3].DOText(LanguageManager.Instance.GetLanguage("420"), 0.5f).SetEase(Ease.Linear))
                .AppendInterval(1.5f).Append(m_FinalTexts[4].DOText(LanguageManager.Instance.GetLanguage("421"), 0.5f)
                .SetEase(Ease.Linear)).AppendCallback(() =>
                {
                    // Text slot 6 gets a duration of 0, so that line and its appended emoticon
                    // appear at once instead of being typed.
                    m_FinalTexts[5].text = "』";
                }).AppendInterval(1).Append(m_FinalTexts[6].DOText(LanguageManager.Instance.GetLanguage("422") + "\nw(ﾟДﾟ)w", 0).SetEase(Ease.Linear)).AppendInterval(2).AppendCallback(() =>
                {
                    // Shows both final images and fades every final text out together; then the
                    // capture fades out and input is released.
                    m_Finals[0].enabled = m_Finals[1].enabled = true;
                    for (int i = 0; i < m_FinalTexts.Length; i++)
                    {
                        m_FinalTexts[i].DOFade(0, 1);
                    }  
                }).Append(m_Capture.DOFade(0, 1)).AppendCallback(() =>
             {
                 UIRoot.Instance.m_LoadingBG.raycastTarget = m_Capture.raycastTarget = false;
             });
        }
        else
        {
            // Without the rope operation the debris click fails the level and grants achievement
            // 2.
            Failed(0, 0, 2);
            GetAchieve(2);
            m_RoleAs[1].gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_wang1, 1);
        }
    }

    /// <summary>
    /// 作业点击成功
    /// </summary>
    public void HomeworkClick()
    {
        // Failure and achievement 1 are reported at once; the role swap and the TV turning on
        // follow 3 s later.
        Failed(0, 0, 8);
        GetAchieve(1);
        m_RoleAs[0].enabled = false;
        m_RoleAs[2].gameObject.SetActive(true);
        m_HomeworkMask.enabled = false;
        DOTween.Sequence().AppendInterval(3).AppendCallback(()=> 
        {
            m_TVOpen.enabled = true;
            m_RoleAs[2].gameObject.SetActive(false);
            m_RoleAs[3].gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_maoyan, 1);
        });
    }

    /// <summary>
    /// 解绳子
    /// </summary>
    public void SetL25Rope()
    {
        // No state changes here; any effect on SetL25Debris comes only through the SetL25Rope
        // entry it checks in m_OperationDic.
        SoundManager.Instance.PlayEffect(SoundName.effect_wang2, 1);
    }

    /// <summary>
    /// 最终通关点击
    /// </summary>
    public void Btn_Finsh()
    {
        // Success is called with a last argument of 0, while the debris ending uses 6 and the
        // failures use 2 and 8.
        Success(1, 1, 0);//通关
    }
    /// <summary>
    /// 分享
    /// </summary>
    public void Btn_Share()
    {
        // m_Finals[1] is hidden before the capture and is not turned back on here; the share call
        // runs in the capture callback.
        m_Finals[1].enabled = false;
        UIRoot.Instance.CaptureShare(() =>
        {
            MyUtility.Share();
        });
    }

}
