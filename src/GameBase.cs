using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for windows, levels and pops: shows and hides the object, keeps its language texts in the
/// current language, and sizes its full-screen rects to the adapted screen.
/// </summary>
public class GameBase : MonoBehaviour
{
    public Text[] m_LnaguageTexts;

    public RectTransform[] m_FullScreenSizeTrans;

    private string[] m_LanguageKeys;

    public virtual void Init()
    {
        // Each language text starts with its key, as the prefab gives it.
        m_LanguageKeys = new string[m_LnaguageTexts.Length];
        for (int i = 0; i < m_LnaguageTexts.Length; i++)
        {
            m_LanguageKeys[i] = m_LnaguageTexts[i].text;
        }
        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++)
        {
            m_FullScreenSizeTrans[i].sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
        RefreshLanguage();
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void RefreshLanguage()
    {
        for (int i = 0; i < m_LnaguageTexts.Length; i++)
        {
            m_LnaguageTexts[i].text = LanguageManager.Instance.GetLanguage(m_LanguageKeys[i]);
        }
    }
}
