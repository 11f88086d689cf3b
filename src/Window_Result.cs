/*
 * Shows the result of a finished level. Init builds one paused per-character greeting animation
 * for each text key and then destroys the sample text. Opening sets the time scale to 0 and shows
 * the window only inside the CaptureShare callback. ShowResult closes the level, resets every
 * panel and animation, and turns on the pieces picked by index. The buttons move on to the next
 * level, restart, go back to the main screen, open hints or share. Each button that closes the
 * window also restores the time scale and hides the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/* Window_Result - 分享结果界面
 */
public class Window_Result : WindowBase
{
    /// <summary>
    /// Used as a template to measure and clone single characters. It is destroyed at the end of
    /// Init, so it is valid only until then.
    /// </summary>
    public Text m_SampleText;
    /// <summary>
    /// Cloned once per greeting to act as the parent of that greeting's character texts.
    /// </summary>
    public RectTransform m_TextRoot;

    public GameObject[] m_AnimGos;
    /// <summary>
    /// Indexed by panelType, which lines up with m_MusicName: 0 is the fail panel and 1 is the
    /// success panel.
    /// </summary>
    public GameObject[] m_FailSuccessGos;

    public GameObject m_NextGo;

    /// <summary>
    /// One reusable sequence per greeting, indexed by textType.
    /// </summary>
    Sequence[] m_TextTweeners;

    Window_Game m_WindowGame;

    SoundName[] m_MusicName = new SoundName[] { SoundName.effect_failed, SoundName.effect_success };

    public override void Init()
    {
        base.Init();
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);

        // Key order sets textType: 0 builds from "301" (GameFailed1) and 1 builds from "300"
        // (GameSuccess1).
        string[] keys = new string[] { "301", "300" };
        m_TextTweeners = new Sequence[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            m_TextTweeners[i] = CreateTxtSequence(LanguageManager.Instance.GetLanguage(keys[i]));
        }
        // Safe to destroy here only because every CreateTxtSequence call has already run.
        Destroy(m_SampleText.gameObject);
    }

    public override void OnOpen()
    {
        // The time is frozen while the result shows. The greeting sequences use SetUpdate(true),
        // so they still play.
        Time.timeScale = 0;
        UIRoot.Instance.CaptureShare(() =>
        {
            // base.OnOpen is deferred to this callback, so the window opens only after
            // CaptureShare calls back.
            base.OnOpen();
            UIRoot.Instance.m_LoadingBG.raycastTarget = false;
            AdManager.Instance.ShowBannerMed();
        });
    }

    public override void OnClose()
    {
        base.OnClose();
        // Undoes the freeze set in OnOpen.
        Time.timeScale = 1;
        AdManager.Instance.HideBannerMed();
    }

    /// <summary>
    /// 显示本关结果
    /// </summary>
    /// <param name="panelType">胜/负</param>
    /// <param name="animType">动画类型</param>
    /// <param name="textType">祝贺语</param>
    public void ShowResult(int panelType, int animType, int textType)
    {
        m_WindowGame.CloseLevelNow();

        for (int i = 0; i < m_FailSuccessGos.Length; i++)
        {
            m_FailSuccessGos[i].SetActive(false);
        }

        for (int i = 0; i < m_AnimGos.Length; i++)
        {
            m_AnimGos[i].SetActive(false);
        }

        // Rewinding returns every character to its raised start point, so the greeting that is not
        // restarted stays off its resting place.
        for (int i = 0; i < m_TextTweeners.Length; i++)
        {
            m_TextTweeners[i].Rewind(true);
        }

        // panelType, animType and textType index the arrays directly. A value out of range throws
        // IndexOutOfRangeException.
        SoundManager.Instance.PlayEffect(m_MusicName[panelType]);

        m_FailSuccessGos[panelType].SetActive(true);
        m_AnimGos[animType].SetActive(true);

        m_TextTweeners[textType].Restart();

        // The Next button hides on the last level. With m_LevelMax of 20, an index of 20 hides it
        // and an index of 19 shows it.
        if (m_WindowGame.m_LevelIndex >= m_WindowGame.m_LevelMax)
        {
            m_NextGo.SetActive(false);
        }
        else
        {
            m_NextGo.SetActive(true);
        }
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        MyUtility.Share();
    }

    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        // Opens the next level, then closes this window, which restores the time scale.
        m_WindowGame.OpenLevel(m_WindowGame.m_LevelIndex + 1);
        OnClose();
    }

    public void Btn_GetHint()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        // Hides the banner before the hint window opens. This window stays open.
        AdManager.Instance.HideBannerMed();

        WindowManager.Instance.OpenWindow<Window_Hint>(WindowName.Window_Hint);
    }

    public void Btn_Other()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        m_WindowGame.BackMain();
        OnClose();
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        // Reopens the same level index.
        m_WindowGame.OpenLevel(m_WindowGame.m_LevelIndex);
        OnClose();
    }

    /// <summary>
    /// 创建一段祝贺语动画
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    Sequence CreateTxtSequence(string txt)
    {
        Sequence sequence = DOTween.Sequence();
        // It runs on unscaled time because timeScale is 0 while this window is open. It is not
        // auto-killed, so every ShowResult call can reuse it. It starts paused, so it waits for
        // Restart.
        sequence.SetUpdate(true);
        sequence.SetAutoKill(false);
        sequence.Pause();

        //创建父文本节点
        var root = Instantiate(m_TextRoot).GetComponent<RectTransform>();
        //设置父节点
        root.SetParent(this.transform, false);

        //设置父节点Size
        m_SampleText.text = txt;
        // The parent is sized to the preferred size of the whole greeting, measured with the
        // sample text.
        root.sizeDelta = new Vector2(m_SampleText.preferredWidth, m_SampleText.preferredHeight);

        var startX = 0f;
        // Each character tween lasts tTime and starts half a tTime after the previous one. For 4
        // characters they start at 0, 0.5, 1 and 1.5 tTime, and the last one ends at 2.5 tTime.
        var tTime = AppConst.ResultTweenerTime / txt.Length * 2.5f; //每个文本播放动画时间
        for (int i = 0; i < txt.Length; i++)
        {
            //创建子文本节点
            var text = Instantiate(m_SampleText).GetComponent<Text>();

            //设置子节点
            text.text = txt[i].ToString();
            text.rectTransform.SetParent(root, false);

            //设置子节点Size
            text.rectTransform.sizeDelta = new Vector2(text.preferredWidth, text.preferredHeight);
            text.rectTransform.anchoredPosition = new Vector2(startX, 0);
            // Characters are laid out left to right from x = 0 by adding up preferred widths.
            // Widths 30 and 40 give x = 0, then 30, and the next one lands at 70. Each character
            // then tweens From a y of 500 down to 0.
            startX += text.preferredWidth;

            //设置动画
            sequence.Insert(i * tTime * 0.5f, text.rectTransform.DOAnchorPosY(500f, tTime).SetEase(Ease.OutBack).From());
        }

        return sequence;
    }
}
