/*
 * Freezes game time and shows a banner ad while open. On close it hides the banner and resumes
 * time only if no hint, setting, achievement, CW or store window is still active.
 */
using UnityEngine;

public class Window_Pause : WindowBase
{
    public override void OnOpen()
    {
        base.OnOpen();
        Time.timeScale = 0f;
        AdManager.Instance.ShowBannerMed();
    }

	public override void OnClose()
    {
        base.OnClose();
        AdManager.Instance.HideBannerMed();
        // Each check returns early so closing the pause does not resume time while one of these
        // windows remains open.
        Window_Hint window = WindowManager.Instance.GetWindow<Window_Hint>(WindowName.Window_Hint);
        if (window != null && window.gameObject.activeInHierarchy)
        {
            return;
        }
        Window_Setting window2 = WindowManager.Instance.GetWindow<Window_Setting>(WindowName.Window_Setting);
        if (window2 != null && window2.gameObject.activeInHierarchy)
        {
            return;
        }
        Window_Achievement window3 = WindowManager.Instance.GetWindow<Window_Achievement>(WindowName.Window_Achievement);
        if (window3 != null && window3.gameObject.activeInHierarchy)
        {
            return;
        }
        Window_CW window4 = WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
        if (window4 != null && window4.gameObject.activeInHierarchy)
        {
            return;
        }
        Window_Store window5 = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
        if (window5 != null && window5.gameObject.activeInHierarchy)
        {
            return;
        }
        Time.timeScale = 1f;
    }
}
