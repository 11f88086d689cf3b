/*
 * Runs one puzzle scene through DOTween timelines that switch Image components on and off and play
 * sounds. OnOpen starts an intro timeline whose 5-second callback sets m_Out, and OpenTV reads
 * that flag, so opening the TV before then takes a failure branch. SetL11StellWire swaps the bag
 * item L11Skill1 for L11Skill2, which SetL11StellWire2 then requires for its Success path, so the
 * two must run in that order to succeed. Every other branch calls Failed and GetAchieve and pops
 * one of the m_UnlockTrans panels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Level11 : LevelBase
{
    public Image[] m_RolesA;
    public Image[] m_OpenDrawers;

    public Image m_TVOpen;
    public Image m_Unlock;

    public RectTransform[] m_Chats;
    public RectTransform m_DongTrans;
    public RectTransform[] m_UnlockTrans;

    /// <summary>
    /// Set only by the intro timeline's callback at 5 seconds and false until then.
    /// </summary>
    private bool m_Out;
    /// <summary>
    /// Kept so OpenTV can rewind the intro timeline.
    /// </summary>
    private Sequence m_Tweener;

    public override void OnOpen()
    {
        base.OnOpen();

        SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1f);

        // Bubble 0 pops at 0s and bubble 1 at 2s, and they shrink at 4s and 4.5s. m_DongTrans pops
        // and shakes at 5s and shrinks at 6s. The 5s callback also sets m_Out and resets m_StepNow
        // to 0.
        m_Tweener = DOTween.Sequence().
            Insert(0, m_Chats[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).
            Insert(2, m_Chats[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).
            Insert(4, m_Chats[0].DOScale(Vector3.zero, 0.1f)).Insert(4.5f, m_Chats[1].DOScale(Vector3.zero, 0.1f)).
            Insert(5, m_DongTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)). //动态
            Insert(5, m_DongTrans.DOShakeRotation(1f, new Vector3(0, 0, 30f))).
            Insert(6, m_DongTrans.DOScale(Vector3.zero, 0.25f)).
            InsertCallback(2, () => SoundManager.Instance.PlayEffect(SoundName.effect_hmsh)).
            InsertCallback(5, () => { m_Out = true; SoundManager.Instance.PlayEffect(SoundName.effect_gm); m_StepNow = 0; });
    }

    public void OpenTV()
    {
        // Rewinding sends the intro back to its start from wherever it was, so a click at 3s means
        // the 5s callback is never reached and m_Out stays false.
        m_Tweener.Rewind();

        m_TVOpen.enabled = true;

        // Only the early case gets an extra reaction; after 5s the TV image is simply shown.
        if (!m_Out)
        {
            Failed(0, 0, 3);

            DOTween.Sequence().
            InsertCallback(1, () => 
            {
                // Literal backslash-n pairs in the text are turned into real line breaks before
                // display.
                m_LnaguageTexts[0].text = LanguageManager.Instance.GetLanguage("402").Replace(@"\n", "\n");

                SoundManager.Instance.PlayEffect(SoundName.effect_mmsh);
            }).
            Insert(1, m_Chats[0].DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack)).
            InsertCallback(2, () => 
            {
                m_RolesA[0].gameObject.SetActive(false);
                m_RolesA[2].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            });
        }
    }

    public void SetL11StellWire()
    {
        // The shake pose shows for one second, then all three drawers open and L11Skill1 is
        // replaced by L11Skill2, the item SetL11StellWire2 checks for.
        if (m_WindowBag.HasItem("L11Skill1"))
        {
            m_RolesA[0].gameObject.SetActive(false);
            m_RolesA[1].enabled = true;

            m_RolesA[1].rectTransform.DOShakeScale(1, 0.1f).OnComplete(() =>
            {
                m_RolesA[1].enabled = false;

                m_OpenDrawers[2].enabled = m_OpenDrawers[1].enabled = m_OpenDrawers[0].enabled = true;

                m_WindowBag.DeleteItem("L11Skill1");
                m_WindowBag.GetItem("L11Skill2");
            });
        }
        else
        {
            // Without L11Skill1 this fails with achievement 2: shake pose, m_UnlockTrans[0] pops
            // at 1s, final pose m_RolesA[2] at 2s.
            Failed(0, 0, 3);

            GetAchieve(2);

            m_RolesA[0].gameObject.SetActive(false);
            m_RolesA[1].enabled = true;

            DOTween.Sequence().
            Insert(0, m_RolesA[1].rectTransform.DOShakeScale(1, 0.1f)).
            Insert(1, m_UnlockTrans[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).
            InsertCallback(2, () => 
            {
                m_RolesA[1].enabled = false;
                m_RolesA[2].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            });
        }
    }

    public void SetL11StellWire2()
    {
        // At 1s m_RolesA[3] and m_Unlock are hidden and m_RolesA[5] is shown; at 2s it slides to X
        // -1200 over half a second.
        if (m_WindowBag.HasItem("L11Skill2"))
        {
            Success(1, 1, 3);

            GetAchieve(0);

            m_RolesA[3].enabled = true;

            DOTween.Sequence().
            Insert(0, m_RolesA[3].rectTransform.DOShakeScale(1, 0.1f)).
            InsertCallback(1, () => 
            {
                m_RolesA[3].enabled = m_Unlock.enabled = false;
                m_RolesA[5].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_fly);
            }).
            Insert(2, m_RolesA[5].rectTransform.DOAnchorPosX(-1200, 0.5f));
        }
        else
        {
            // Ends any item drag still in progress before the failure animation starts.
            if(m_WindowBag.m_IsDragItemNow)
            {
                m_WindowBag.DragEnd();
            }

            Failed(0, 0, 3);

            GetAchieve(2);

            m_RolesA[3].enabled = true;

            DOTween.Sequence().
            Insert(0, m_RolesA[3].rectTransform.DOShakeScale(1, 0.1f)).
            Insert(1, m_UnlockTrans[2].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).
            InsertCallback(2, () => 
            {
                m_RolesA[3].enabled = false;
                m_RolesA[4].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            });
        }   
    }

    public void SetL11Key2()
    {
        // Always a failure, built like the failure in SetL11StellWire2 but with achievement 1 and
        // m_UnlockTrans[1].
        Failed(0, 0, 3);

        GetAchieve(1);

        m_RolesA[3].enabled = true;

        DOTween.Sequence().
        Insert(0, m_RolesA[3].rectTransform.DOShakeScale(1, 0.1f)).
        Insert(1, m_UnlockTrans[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).
        InsertCallback(2, () => 
        {
            m_RolesA[3].enabled = false;
            m_RolesA[4].enabled = true;

            SoundManager.Instance.PlayEffect(SoundName.effect_dui);
        });
    }
}
