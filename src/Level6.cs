/*
 * Handles a level that grants the "L6Marbles" item on open, loops a cry sound only while
 * m_RoomIndex is 1, and receives the result of the "Pop6Game" pop-up through GameFail or
 * GameSuccess. Update checks the room each frame and uses m_Cry to start or stop the loop once per
 * change.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level6 : LevelBase
{
    public Image m_RoleA;
    public Image[] m_RoleC;
    /// <summary>
    /// Records whether the cry loop is running, so Update starts and stops it once per room change
    /// instead of every frame.
    /// </summary>
    bool m_Cry;
    public override void OnOpen()
    {
        base.OnOpen();
        m_WindowBag.GetItem("L6Marbles", false);
        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
    }

    void Update()
    {
        if (m_RoomIndex == 1)
        {
            if (!m_Cry) { SoundManager.Instance.PlayEffect(SoundName.effect_cry, true); m_Cry = true; }
        }else if (m_Cry) {
            // Leaving room 1 stops the looping effect and resets the flag so a later return
            // restarts it.
            SoundManager.Instance.StopEffectLoop();
            m_Cry = false;
        }
    }
    public void Btn_Go()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick, 1);
        m_WindowGame.MoveLevelPanel(0);
        // Disables the first level navigation control after the panel moves.
        m_WindowGame.m_LevelNextPrevs[0].enabled = false;
        m_StepNow = 1; 
    }
    public void GetL6BigMarbles()
    {
        GetAchieve(2);
    }
    public void GameStart()
    {
        // The pop-up is opened by name as a plain PopBase.
        m_WindowGame.OpenPop<PopBase>("Pop6Game");
        m_StepNow = 2; 
    }
    public void GameFail()
    {
        Failed(0, 0, 2);
        GetAchieve(1);
        m_RoleA.enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
    }
    public void GameSuccess()
    {
        Success(1, 1, 2);
        GetAchieve(0);
        m_RoleC[0].gameObject.SetActive(false);
        m_RoleC[1].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
    }
}
