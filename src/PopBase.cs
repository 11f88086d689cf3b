/*
 * Base for popups shown inside the game window. Init looks up the game and bag windows for
 * subclasses, and Btn_Open opens the popup named m_PopName through the game window.
 */
using DG.Tweening;
using UnityEngine;

public class PopBase : GameBase {

    public string m_PopName;

    protected Window_Game m_WindowGame;

    protected Window_Bag m_WindowBag;

    public override void Init() {
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>( WindowName.Window_Game );

        m_WindowBag = WindowManager.Instance.GetWindow<Window_Bag>( WindowName.Window_Bag );

        base.Init();
    }

    public void Btn_Open() {
        SoundManager.Instance.PlayEffect( SoundName.effect_uiclick );

        m_WindowGame.OpenPop<PopBase>( m_PopName );
    }

}
