/*
 * Runs a level in which a heart timer drains while the player triggers cola, potato and tape
 * actions. Init loops a pulsing marker until OpenDoor rewinds it and starts m_PlayTweener, which
 * removes one heart every 2 s and fails the level when none remain. Cola and potato each pause
 * that timer for a 3 s action keyed "DrinkEat". Whichever is requested second waits for the first
 * to finish, and doing both wins. SetL2Tape cancels the timer and any pending action, then plays a
 * failing animation chain.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第2关
/// </summary>
public class Level2 : LevelBase {
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_Potatos;
    public Image[] m_Colas;
    public Image[] m_TVOpen;
    public Image m_GameHandle;
    public RectTransform[] m_HeartTrans;
    public RectTransform m_BoomTrans;
    public RectTransform m_FireTrans;

    /// <summary>
    /// Endless marker loop built in Init; OpenDoor rewinds it and OnDisable kills it.
    /// </summary>
    private Sequence m_QMTweener;
    /// <summary>
    /// Heart-loss timer created by OpenDoor; it is paused while drinking or eating and resumed by
    /// the 3 s delayed callback.
    /// </summary>
    private Sequence m_PlayTweener;

    /// <summary>
    /// Index of the next heart to remove; it also counts hearts lost.
    /// </summary>
    private int m_NowIndex;

    public override void Init() {
        base.Init();
        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
        // One 1.8 s cycle: sound and grow to full scale at 1 s, six 0.1 s yoyo pulses up to 1.3
        // from 1.1 s to 1.7 s, shrink to zero by 1.8 s; SetLoops(-1) repeats it forever.
        m_QMTweener = DOTween.Sequence()
            .InsertCallback(1f, () => { SoundManager.Instance.PlayEffect(SoundName.effect_qm); })
            .Insert(1f, m_BoomTrans.DOScale(Vector3.one, 0.1f))
            .Insert(1.1f, m_BoomTrans.DOScale(new Vector2(1.3f, 1.3f), 0.1f).SetLoops(6, LoopType.Yoyo))
            .Insert(1.7f, m_BoomTrans.DOScale(Vector2.zero, 0.1f)).SetLoops(-1);
    }

    /// <summary>
    /// Kills the pulsing marker, the heart timer and any pending eat or drink delay so none fires
    /// after the level is hidden.
    /// </summary>
    private void OnDisable() {
        m_QMTweener.Kill();
        m_PlayTweener.Kill();
        CoroutineManager.Instance.Remove("DrinkEat");
    }

    public void OpenDoor() {
        SoundManager.Instance.StopEffectLoop();
        m_WindowGame.MoveLevelPanel(2);
        // Rewinding returns the marker to its starting state and stops the loop once the door
        // opens.
        m_QMTweener.Rewind(true);
        // One callback runs every 2 s for m_HeartTrans.Length loops. With five hearts they vanish
        // at 2, 4, 6, 8 and 10 s, the shaking starts at 8 s, and failure comes at 10 s.
        m_PlayTweener = DOTween.Sequence().AppendInterval(2f).AppendCallback(() => {
            SoundManager.Instance.PlayEffect(SoundName.effect_broken);
            m_HeartTrans[m_NowIndex].DOScale(Vector2.zero, 0.25f).SetEase(Ease.InBack);
            m_NowIndex++;
            if (m_NowIndex == 4) {
                m_RoleA[0].rectTransform.DOShakeScale(0.25f, new Vector2(0.1f, 0.1f), 50, 90, true).SetLoops(-1);
            }

            if (m_NowIndex >= m_HeartTrans.Length) {
                Failed(delayTime: 3f);
                GetAchieve(1);
                m_TVOpen[0].enabled = false;
                m_TVOpen[1].enabled = true;
                // Kills the endless mild shake started at index 4 before the stronger delayed
                // shake replaces it.
                m_RoleA[0].rectTransform.DOKill();
                SoundManager.Instance.PlayEffect(SoundName.effect_laugh1);
                m_FireTrans.DOScale(Vector2.one, 0.1f).SetDelay(1f);
                m_FireTrans.DOScale(new Vector2(1.1f, 1.1f), 0.25f).SetDelay(1.1f).SetLoops(8, LoopType.Yoyo);
                m_RoleA[0].rectTransform.DOShakeScale(0.25f, 0.5f, 50, 90, true).SetDelay(1.1f).SetLoops(-1);
                SoundManager.Instance.PlayEffectDelay(SoundName.effect_boom, 1f);
            }
        }).SetLoops(m_HeartTrans.Length);
    }

    //拉线
    public void SetL2Tape() {
        Failed(delayTime: 4.5f);
        GetAchieve(2);
        SoundManager.Instance.StopEffectLoop();
        // Cancels a pending cola or potato callback and the timer, so neither can resume hearts or
        // change poses after the tape.
        CoroutineManager.Instance.Remove("DrinkEat");
        m_PlayTweener.Kill();
        for (int i = 0; i < m_HeartTrans.Length; i++) {
            m_HeartTrans[i].parent.gameObject.SetActive(false);
        }

        m_RoleB[1].enabled = m_RoleB[3].enabled = m_RoleB[2].enabled = false;
        m_RoleA[0].enabled = false;
        m_RoleB[4].enabled = m_RoleA[1].enabled = true;
        m_TVOpen[0].enabled = false;
        m_TVOpen[3].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_fuckq);
        m_RoleA[1].rectTransform.DOShakeScale(1.5f, 0.1f, 100, 90, true);
        m_RoleB[4].rectTransform.DOShakeScale(1.5f, 0.1f, 100, 90, true).OnComplete(() => {
            m_RoleB[4].enabled = m_RoleA[1].enabled = false;
            m_RoleB[5].enabled = m_RoleA[2].enabled = true;
            m_RoleB[5].rectTransform.DOShakeScale(1.5f, 0.1f, 100, 90, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_deep);
            m_RoleA[2].rectTransform.DOShakeScale(1.5f, 0.1f, 100, 90, true).OnComplete(() => {
                m_RoleB[5].enabled = m_RoleA[2].enabled = false;
                m_RoleB[1].enabled = m_RoleA[3].enabled = true;
                m_TVOpen[3].enabled = false;
                m_TVOpen[0].enabled = true;
                // Only the first three heart groups are shown again when the chain ends.
                for (int i = 0; i < 3; i++) {
                    m_HeartTrans[i].parent.gameObject.SetActive(true);
                }
            });
        });
    }

    public void SetL2Cola() {
        // Success needs the other item recorded in m_OperationDic; drinking still runs either way.
        if (m_OperationDic.ContainsKey("SetL2Potato")) {
            Success(delayTime: 3);
            GetAchieve(0);
            CoroutineManager.Instance.DelayTime(1.5f, () => {
                m_TVOpen[0].enabled = false;
                m_TVOpen[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_happy);
            });
        }

        DrinkCola();
    }

    public void SetL2Potato() {
        if (m_OperationDic.ContainsKey("SetL2Cola")) {
            Success(delayTime: 3);
            GetAchieve(0);
            CoroutineManager.Instance.DelayTime(1.5f, () => {
                m_TVOpen[0].enabled = false;
                m_TVOpen[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_happy);
            });
        }

        EatPotato();
    }

    private void DrinkCola() {
        // If a potato was requested but m_Potatos[1], its done image, is still off, eating is
        // underway; the cola is skipped here and started by EatPotato's callback.
        if (m_OperationDic.ContainsKey("SetL2Potato") && !m_Potatos[1].enabled) {
            return;
        }

        SoundManager.Instance.PlayEffect(SoundName.effect_cola, true);
        m_RoleB[1].enabled = false;
        m_RoleB[3].enabled = m_GameHandle.enabled = true;
        // Keyed "DrinkEat" so SetL2Tape and OnDisable can cancel it; it resumes the timer, marks
        // the cola done and then starts any waiting potato.
        CoroutineManager.Instance.DelayTime(3f, () => {
            m_PlayTweener.Play();
            SoundManager.Instance.StopEffectLoop();
            m_RoleB[1].enabled = m_Colas[1].enabled = true;
            m_RoleB[3].enabled = m_GameHandle.enabled = m_Colas[0].enabled = false;
            if (m_OperationDic.ContainsKey("SetL2Potato") && !m_Potatos[1].enabled) {
                EatPotato();
            }
        }, "DrinkEat");
        // Pauses the timer so no hearts are lost during the 3 s action.
        m_PlayTweener.Pause();
    }

    private void EatPotato() {
        // Mirror of DrinkCola's guard: the potato waits while the cola is underway and its done
        // image m_Colas[1] is still off.
        if (m_OperationDic.ContainsKey("SetL2Cola") && !m_Colas[1].enabled) {
            return;
        }

        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
        m_RoleB[1].enabled = false;
        m_RoleB[2].enabled = m_GameHandle.enabled = true;
        CoroutineManager.Instance.DelayTime(3f, () => {
            m_PlayTweener.Play();
            SoundManager.Instance.StopEffectLoop();
            m_RoleB[1].enabled = m_Potatos[1].enabled = true;
            m_RoleB[2].enabled = m_GameHandle.enabled = m_Potatos[0].enabled = false;
            if (m_OperationDic.ContainsKey("SetL2Cola") && !m_Colas[1].enabled) {
                DrinkCola();
            }
        }, "DrinkEat");
        m_PlayTweener.Pause();
    }
}
