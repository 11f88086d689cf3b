/*
 * Achievement popup that freezes game time while open; ShowAchievement swaps in the earned sprite,
 * builds the caption and plays the UIShiny sweep cached in Init.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Achievement : WindowBase
{
    public Image m_Achievement;
    public Text m_AchievementText;
    Coffee.UIExtensions.UIShiny m_Shiny;

    public override void Init()
    {
        base.Init();
        m_Shiny = m_Achievement.GetComponent<Coffee.UIExtensions.UIShiny>();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        Time.timeScale = 0;
    }

    public override void OnClose()
    {
        base.OnClose();
        Time.timeScale = 1;
    }

    public void ShowAchievement(Sprite achieveSprite)
    {
        m_Achievement.sprite = achieveSprite;
        // The sprite's asset name doubles as the language key for the achievement title.
        m_AchievementText.text = LanguageManager.Instance.GetLanguage(LanguageID.GameAchieve) + LanguageManager.Instance.GetLanguage(achieveSprite.name);
        m_Shiny.Play();
    }
}
