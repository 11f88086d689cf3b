/*
 * Runs a timed level. Init starts a looping sound, builds a pulsing warning sequence on
 * m_BoomTrans and schedules a 20-second callback named "DelayFail" that forces the OpenL4Door
 * failure path. LockL4Door, SetL4GameConsole and OnDisable cancel that timer by its name, so the
 * string key links them. OpenL4Door stops the loop sound, rewinds the pulse and swaps the role
 * images after 0.6s.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level4 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_Locks;
    public Image[] m_Achelous;
    public Image m_DoorOpen;
    public RectTransform m_KeyTrans;

    public RectTransform m_BoomTrans;

    Sequence m_QMTweener;
    public override void Init()
    {
        base.Init();
        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
        // At 1s the pulse pops to full scale. At 1.1s it pulses to 1.3 with six 0.1s yoyo loops,
        // ending at 1.7s, and then shrinks to zero. The whole sequence plays 3 times.
        m_QMTweener = DOTween.Sequence().
            InsertCallback(1f, () => { SoundManager.Instance.PlayEffect(SoundName.effect_qm, 1); }).Insert(1f, m_BoomTrans.DOScale(Vector3.one, 0.1f)).
            Insert(1.1f, m_BoomTrans.DOScale(new Vector2(1.3f, 1.3f), 0.1f).SetLoops(6, LoopType.Yoyo)).
            Insert(1.7f, m_BoomTrans.DOScale(Vector2.zero, 0.1f)).SetLoops(3, LoopType.Restart);
        // The "DelayFail" name is the handle that other methods use to cancel this timeout.
        CoroutineManager.Instance.DelayTime(20, () =>
         {

             m_DoorOpen.rectTransform.DOScale(Vector3.one, 0.2f).SetDelay(0.2f);
             OpenL4Door();
         }, "DelayFail");
    }

    void OnDisable()
    {
        // Cancels the pending timeout so it cannot fire after the level is disabled.
        CoroutineManager.Instance.Remove("DelayFail");
    }
    public void OpenL4Door()
    {
        Failed(0, 0, 2);
        GetAchieve(1);
        SoundManager.Instance.StopEffectLoop();
        SoundManager.Instance.PlayEffect(SoundName.effect_boom, 1);
        // Rewind(true) returns the pulse sequence to its start so it stops mid-animation.
        m_QMTweener.Rewind(true);
        m_WindowGame.MoveLevelPanel(1);
        m_Locks[0].enabled = m_Locks[1].enabled = false;
        CoroutineManager.Instance.DelayTime(0.6f, () => {
            m_RoleB[0].gameObject.SetActive(false);
            m_RoleA[1].enabled = m_RoleB[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
        });
    }

    public void SetL4Key1()
    {
        m_KeyTrans.DOAnchorPosY(-140, 1).OnComplete(() => {
            // The items become clickable only once the key has finished its 1s move.
            m_Achelous[0].raycastTarget = m_Achelous[1].raycastTarget = true;
            m_Achelous[1].DOFade(1, 0.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_kami, 1);
        });
             
    }

    public void LockL4Door()
    {
        CoroutineManager.Instance.Remove("DelayFail");
    }

    public void AchelousClick()
    {
        Failed(0, 0, 2);
        GetAchieve(2);
        m_RoleA[2].enabled = m_Achelous[2].enabled = true;
        m_Achelous[1].enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
    }
    public void SetL4Knife()
    {
        // Kills the fade started in SetL4Key1 so it cannot override the clear color set next.
        m_Achelous[1].DOKill();
        m_Achelous[1].color = Color.clear;
        SoundManager.Instance.PlayEffect(SoundName.effect_stick, 1);
    }
    public void SetL4GameConsole()
    {
        CoroutineManager.Instance.Remove("DelayFail");
        SoundManager.Instance.PlayEffect(SoundName.effect_laugh1, 1);
        Success(0, 0, 2);
        GetAchieve(0);
    }

}
