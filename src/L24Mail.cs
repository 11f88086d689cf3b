/*
 * Closing this popup calls Stone on the current Level24.
 */
using UnityEngine;
using UnityEngine.UI;


public class L24Mail : PopBase {

    public override void OnClose() {
        base.OnClose();

        ( m_WindowGame.m_LevelNow as Level24 ).Stone();
    }
}
