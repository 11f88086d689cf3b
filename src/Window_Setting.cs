/*
 * Runs the settings window. While it is open, the time scale is 0. On open, three off markers are
 * set from saved settings, and the home/restart group is shown only when a level is loaded. The
 * toggles flip shake, background music and effect volume, and update the matching marker. Language
 * switching refreshes this window and the game window. Sharing hides the window while a screenshot
 * is captured.
 */
using UnityEngine;
using UnityEngine.UI;

/* Window_Setting - 设置界面
 */
public class Window_Setting : WindowBase
{
    /// <summary>
    /// Shown only while m_WindowGame has a loaded level.
    /// </summary>
    public GameObject m_GameShowGo;
    /// <summary>
    /// Index 0 marks shake, 1 marks music and 2 marks effects. An enabled image means that setting
    /// is off.
    /// </summary>
    public Image[] m_Close;

    Window_Game m_WindowGame;

    public override void Init()
    {
        base.Init();
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);
    }

    public override void OnOpen()
    {
        base.OnOpen();

        // Shake defaults to "True" when unset, so its marker shows only after it has been saved as
        // false. Volumes default to "1", and their markers show only when the saved value is
        // exactly 0.
        m_Close[0].enabled = !GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString()).ToBool();
        m_Close[1].enabled = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, "1").ToFloat() == 0;
        m_Close[2].enabled = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "1").ToFloat() == 0;

        //游戏中有返回主页按钮
        Time.timeScale = 0;
        if (m_WindowGame.m_LevelNow == null)
        {
            m_GameShowGo.SetActive(false);
        }
        else
        {
            m_GameShowGo.SetActive(true);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        // Undoes the freeze set in OnOpen.
        Time.timeScale = 1;
    }

    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        // Goes back to the main screen, then closes this window so the time scale returns to 1.
        m_WindowGame.BackMain();
        OnClose();
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        m_WindowGame.OpenLevel(m_WindowGame.m_LevelIndex);
        OnClose();
    }

    /// <summary>
    /// 开关震动
    /// </summary>
    public void Btn_Shake()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // Reads the saved value and writes the opposite, so an unset key (true) becomes false on
        // the first press.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString()).ToBool())
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, false.ToString());
            m_Close[0].enabled = true;
        }
        else
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString());
            m_Close[0].enabled = false;
        }
        MyUtility.Shake(1);
    }

    /// <summary>
    /// 静音/开启BGM
    /// </summary>
    public void Btn_SoundBGM()
    {
        // Only a saved value of exactly 1 mutes. Any other value, such as 0.5, sets the volume to
        // 1. This method does not write the key itself.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, "1").ToFloat() == 1)
        {
            SoundManager.Instance.SetVolumeBGM(0);
            m_Close[1].enabled = true;
        }
        else
        {
            SoundManager.Instance.SetVolumeBGM(1);
            m_Close[1].enabled = false;
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }

    /// <summary>
    /// 静音/开启Effect
    /// </summary>
    public void Btn_SoundEffect()
    {
        // Same rule as the music toggle: exactly 1 mutes, and anything else sets the volume to 1.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "1").ToFloat() == 1)
        {
            SoundManager.Instance.SetVolumeEffect(0);
            m_Close[2].enabled = true;
        }
        else
        {
            SoundManager.Instance.SetVolumeEffect(1);
            m_Close[2].enabled = false;
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }

    /// <summary>
    /// 切换语言
    /// </summary>
    public void Btn_Language()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        // After the language changes, both this window and the game window refresh their texts.
        LanguageManager.Instance.ChangeLanguage();
        RefreshLanguage();
        m_WindowGame.RefreshLanguage();
    }

    /// <summary>
    /// 分享截图
    /// </summary>
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        // The window is hidden while CaptureShare runs, then shown again in its callback before
        // the share call.
        gameObject.SetActive(false);
        UIRoot.Instance.CaptureShare(() =>
        {
            gameObject.SetActive(true);
            MyUtility.Share();
        });
    }
}
