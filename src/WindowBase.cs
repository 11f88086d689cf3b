/*
 * Base for windows with a depth and a name; the close button plays a click and then calls OnClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowBase : GameBase {

    public Depth m_Depth;

    public WindowName m_WindowName;

    public virtual void Btn_CloseWindow() {

        SoundManager.Instance.PlayEffect( SoundName.effect_uiclick );

        OnClose();
    }
}
