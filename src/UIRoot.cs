/*
 * Sets up the root canvas: Init stores the singleton, measures how far the screen stretches past
 * the CanvasScaler reference resolution, and applies that size or scale to the listed full-screen
 * rects. It then builds paused, reusable DOTween animations for the loading spinner, floating text
 * and click ripple, which the Show methods replay. Init must run before other code reads Instance,
 * m_UpPos or the computed sizes, as Window_Bag.Init does.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance
    {
        get;
        private set;
    }
    public RectTransform[] m_FullScreenTrans;               // 大小适配的transform
    public RectTransform[] m_FullScreenScaleTrans;          // 缩放适配的transform
    public RectTransform[] m_WindowPanels;                  // 可往下偏移的窗口combg blacktop

    public Vector2 m_FullScreenScale
    {
        get;
        private set;
    }                               // 缩放值
    public Vector2 m_FullScreenSize
    {
        get;
        private set;
    }                                // 最终的宽高
    public Vector2 m_RealScreenSize
    {
        get;
        private set;
    }                               // 真实的宽高

    public float m_AdScale
    {
        get;
        private set;
    }
    public float m_UpPos
    {
        get;
        private set;
    }
    public RectTransform m_ClickEffectTrans;
    public Image m_LoadingBG;
    public Image m_TopBG;
    public Image m_LoadingSign;
    public Image m_ShareImage;
    public Text m_FloatText;
    public Text m_TopText;
    private Tweener m_LoadingSignTweener;
    private Sequence m_ClickEffectTweener;
    private Sequence m_TextTweener;

    public void Init()
    {
        Instance = this;
        // SetShrink must come first: the loops below read m_FullScreenSize and m_FullScreenScale,
        // which are zero until it sets them.
        SetShrink();
        for (int i = 0; i < m_FullScreenTrans.Length; i++)
        {
            m_FullScreenTrans[i].sizeDelta = m_FullScreenSize;
        }
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
        {
            m_FullScreenScaleTrans[i].localScale = m_FullScreenScale;
        }
        // One clockwise turn every 2 seconds, endlessly; SetUpdate(true) keeps it spinning while
        // Time.timeScale is 0, and turning off auto-kill lets ShowLoading restart this same tween.
        m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetUpdate(true).Pause();
        // Rises to anchored y 200 over 2 seconds, fading out in the last second.
        m_TextTweener = DOTween.Sequence()
                            .Insert(0, m_FloatText.rectTransform.DOAnchorPosY(200f, 2))
                            .Insert(1f, m_FloatText.DOFade(0f, 1f))
                            .SetAutoKill(false)
                            .SetUpdate(true).Pause();

        // From() grows the ripple from zero to its authored scale over 1 second; from 0.5 s its
        // alpha runs from 1 to the authored value.
        m_ClickEffectTweener = DOTween.Sequence()
                             .Insert(0f, m_ClickEffectTrans.DOScale(Vector3.zero, 1f).From())
                             .Insert(0.5f, m_ClickEffectTrans.GetComponent<Image>().DOFade(1f, 0.5f).From())
                             .SetAutoKill(false)
                             .SetUpdate(true).Pause();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }
    }


    /// <summary>
    /// 计算宽高缩放值
    /// </summary>
    private void SetShrink()
    {
        m_RealScreenSize = new Vector2(Screen.width, Screen.height);
        float ratio;
        // ratio is the long side over the short side for the reported orientation; 1080x2340
        // portrait gives 2.17, which is above 1.8, so m_UpPos becomes 75; otherwise it stays 0.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.Landscape)
            ratio = (float)Screen.width / Screen.height;
        else
            ratio = (float)Screen.height / Screen.width;
        if (ratio > 1.8f)
        {
            m_UpPos = 75;
        }
        CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
        float heightRadio = m_RealScreenSize.y / canvasScaler.referenceResolution.y;
        float widthRadio = m_RealScreenSize.x / canvasScaler.referenceResolution.x;
        // A screen taller than the reference shape matches width and stretches height: reference
        // 1080x1920 and screen 1080x2340 give widthRadio 1, mulriple 2340/1920 = 1.22, full-screen
        // size 1080x2340 and m_AdScale 1.
        if (heightRadio > widthRadio)
        {
            canvasScaler.matchWidthOrHeight = 0;
            float mulriple = m_RealScreenSize.y / (canvasScaler.referenceResolution.y * widthRadio);
            m_AdScale = widthRadio;
            m_FullScreenScale = new Vector2(1f, mulriple);
            m_FullScreenSize = new Vector2(canvasScaler.referenceResolution.x, mulriple * canvasScaler.referenceResolution.y);
        }
        else
        {
            // Wider or equal shapes match height: reference 1080x1920 and screen 1536x2048 give
            // heightRadio 1.07, multiple 1536/1152 = 1.33 and full-screen size 1440x1920; equal
            // ratios give multiple 1.
            canvasScaler.matchWidthOrHeight = 1;
            float multiple = m_RealScreenSize.x / (canvasScaler.referenceResolution.x * heightRadio);
            m_AdScale = heightRadio;
            m_FullScreenScale = new Vector2(multiple, 1f);
            m_FullScreenSize = new Vector2(multiple * canvasScaler.referenceResolution.x, canvasScaler.referenceResolution.y);
        }
    }

    public void ShowClickEffect()
    {
        // Needs Camera.main; restarting from the beginning means a quick second click cuts the
        // previous ripple short.
        m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_ClickEffectTweener.Restart(true);
    }

    public void ShowLoading()
    {
        // Turning raycastTarget on lets the dimmed background swallow clicks while loading.
        m_LoadingSign.enabled = m_LoadingBG.raycastTarget = true;
        m_LoadingBG.color = new Color(0, 0, 0, 0.4f);
        m_LoadingSignTweener.Restart(true);
    }

    public void HideLoading()
    {
        m_LoadingSign.enabled = m_LoadingBG.raycastTarget = false;
        m_LoadingBG.color = Color.clear;
        m_LoadingSignTweener.Pause();
    }

    public void ShowTop(LanguageID languageID)
    {
        ShowTop(LanguageManager.Instance.GetLanguage(languageID));
    }
    public void ShowTop(string txt)
    {
        m_TopBG.enabled = m_TopText.enabled = true;
        m_TopText.text = txt;
        CoroutineManager.Instance.DelayTime(3f, () => { m_TopBG.enabled = m_TopText.enabled = false; }, AppConst.KeyCoTop);
    }

    public void ShowFloat(LanguageID languageID)
    {
        ShowFloat(LanguageManager.Instance.GetLanguage(languageID));
    }
    public void ShowFloat(string txt)
    {
        m_FloatText.text = txt;
        m_TextTweener.Restart(true);
    }

    public void CaptureShare(System.Action callback)
    {
        // The share image is switched on before capturing, since Unity writes ScreenShot.jpg at
        // the end of the frame; DelayFrame then hides it and invokes callback, which must not be
        // null.
        m_ShareImage.enabled = true;
        ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
        CoroutineManager.Instance.DelayFrame(() =>
        {
            m_ShareImage.enabled = false;
            callback();
        }, null);
    }
}
