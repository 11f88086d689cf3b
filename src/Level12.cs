/*
 * Runs a puzzle scene with a looping phone sound, a shake gesture, a jump button and a cooking
 * pot. OnOpen builds an endless frog timeline and a paused, reusable jump tween, and PhoneClick
 * rewinds the frog timeline and silences the loop. While m_RoomIndex is 3, Update counts device
 * shakes and calls DropItem after four swings. PotClick reads m_OperationDic keys to pick one of
 * three endings: success, a longer failure involving the dogs, or a short failure.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level12 : LevelBase
{
    public Image[] m_RoleAs;
    public Image[] m_Dogs;
    public Image m_RoleJump;
    public Image[] m_DropItems;

    public RectTransform m_FrogTrans;
    public RectTransform m_ChatTrans;
    private Sequence m_FrogTweener;
    private Tweener m_JumpTweener;

    /// <summary>
    /// Starts at 0, then holds 1 or -1 for the last counted swing. 0 is handled like -1, so the
    /// first counted swing must push y above 0.5.
    /// </summary>
    private int m_ShakeDirection;
    private int m_ShakeCount;
    /// <summary>
    /// Cleared by DropItem so the shake can trigger the drop only once.
    /// </summary>
    private bool m_ShakeAble = true;

    public override void OnOpen()
    {
        base.OnOpen();

        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);

        // Both Y targets are read here, so the frog hops from its starting Y to 20 above and back,
        // then rests 1s. SetLoops(-1) repeats this until PhoneClick rewinds it.
        m_FrogTweener = DOTween.Sequence().
            InsertCallback(0, () => { SoundManager.Instance.PlayEffect(SoundName.effect_phone1); }).
            Insert(0, m_FrogTrans.DOAnchorPosY(m_FrogTrans.anchoredPosition.y + 20f, 0.25f)).
            Insert(0, m_FrogTrans.DOShakeRotation(1f, new Vector3(0, 0, 30f))).
            Insert(0.75f, m_FrogTrans.DOAnchorPosY(m_FrogTrans.anchoredPosition.y, 0.25f)).
            AppendInterval(1f).
            SetLoops(-1);

        // Rises to Y 180 and back (two yoyo loops, 0.5s in all) and shows m_RoleJump only while
        // running. It is not killed on completion, so JumpClick can replay it.
        m_JumpTweener = m_RoleJump.rectTransform.DOAnchorPosY(180, 0.25f).
            SetLoops(2, LoopType.Yoyo).
            OnPlay(() => { m_RoleJump.enabled = true; }).
            OnComplete(() => { m_RoleJump.enabled = false; }).
            SetAutoKill(false).
            Pause();
    }

    void Update()
    {
        if (!m_ShakeAble)
        {
            return;
        }
        if (m_RoomIndex != 3)
        {
            return;
        }

        // Example: readings y 0.6, -0.6, 0.7, -0.7 flip the direction four times, m_ShakeCount
        // reaches 4 and DropItem runs.
        if (m_ShakeDirection == 1)
        {
            if (Input.acceleration.y < -0.5)
            {
                m_ShakeCount++;
                m_ShakeDirection = -1;
            }
        }
        else
        {
            if (Input.acceleration.y > 0.5)
            {
                m_ShakeCount++;
                m_ShakeDirection = 1;
            }
        }

        if (m_ShakeCount >= 4)
        {
            DropItem();
        }
    }

    public void PhoneClick()
    {
        m_StepNow = 0;

        // Rewinding returns the frog to its start pose and stops the endless loop.
        m_FrogTweener.Rewind();

        SoundManager.Instance.StopEffectLoop();
        SoundManager.Instance.PlayEffect(SoundName.effect_mmsh);

        // The bubble pops in over 0.25s, stays 4s, then shrinks away.
        DOTween.Sequence().
        Append(m_ChatTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).
        AppendInterval(4).
        Append(m_ChatTrans.DOScale(Vector3.zero, 0.1f));
    }

    public void DropItem()
    {
        m_ShakeAble = false;

        // As a raycast target, item 0 can now receive pointer input.
        m_DropItems[0].raycastTarget = true;

        // Item 1 turns once and item 0 falls to Y -45, both linearly over 2s.
        m_DropItems[1].rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        m_DropItems[0].rectTransform.DOAnchorPosY(-45, 2).SetEase(Ease.Linear);

        m_StepNow = 8;
    }

    public void JumpClick()
    {
        // A click during a jump lets it keep playing instead of restarting it; otherwise the jump
        // replays from the beginning.
        if(m_JumpTweener.IsPlaying())
        {
            m_JumpTweener.PlayForward();
        }
        else
        {
            m_JumpTweener.Restart();
        }
    }

    public void SetL12DogFood()
    {
        // Only plays a bark. PotClick later checks m_OperationDic for a "SetL12DogFood" key to
        // choose between success and the dog failure.
        SoundManager.Instance.PlayEffect(SoundName.effect_wang1, 1f);
    }

    public void PotClick()
    {
        SoundManager.Instance.StopEffectLoop();

        // Correct recipe: salt, egg and tomato recorded and potato absent. Any other mix takes the
        // short failure below.
        if(m_OperationDic.ContainsKey("SetL12Salt") && m_OperationDic.ContainsKey("SetL12Egg") && m_OperationDic.ContainsKey("SetL12Tomato") && !m_OperationDic.ContainsKey("SetL12Potato"))
        {
            m_RoleAs[0].gameObject.SetActive(false);
            m_RoleAs[1].enabled = true;

            // Shared start: frame 1 now, frame 2 at 0.75s, frame 4 at 1.5s. The failure branch
            // adds more callbacks to this same sequence.
            Sequence sq = DOTween.Sequence().
                InsertCallback(0.75f, () => 
                {
                    m_RoleAs[1].enabled = false;
                    m_RoleAs[2].enabled = true;

                    SoundManager.Instance.PlayEffect(SoundName.effect_cola, 1);
                }).
                InsertCallback(1.5f, () => 
                {
                    m_RoleAs[2].enabled = false;
                    m_RoleAs[4].enabled = true;

                    SoundManager.Instance.PlayEffect(SoundName.effect_up, 1);
                });

            if(m_OperationDic.ContainsKey("SetL12DogFood"))
            {
                Success(1, 1, 3);
                GetAchieve(0);
            }
            else
            {
                // Without dog food the sequence continues: panel moves at 2.25s, dog swaps at 3s,
                // m_RoleAs[5] appears at 3.75s, and from 4.5s m_Dogs[2] rises to Y 1000 over 5s.
                Failed(0, 0, 5.5f);
                GetAchieve(2);

                sq.
                InsertCallback(2.25f, () => {
                    m_WindowGame.MoveLevelPanel(1);
                }).
                InsertCallback(3, () => 
                {
                    m_Dogs[0].gameObject.SetActive(false);
                    m_Dogs[1].enabled = true;

                    SoundManager.Instance.PlayEffect(SoundName.effect_wang2, 1);
                }).
                InsertCallback(3.75f, () => 
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);

                    m_RoleAs[5].enabled = true;
                }).
                InsertCallback(4.5f, () => 
                {
                    m_Dogs[2].enabled = true;
                    m_Dogs[2].rectTransform.DOAnchorPosY(1000, 5f);

                    SoundManager.Instance.PlayEffect(SoundName.effect_mofa, 1);
                });
            }
        }
        else
        {
            Failed(0, 0, 3);
            GetAchieve(1);

            m_RoleAs[0].gameObject.SetActive(false);
            m_RoleAs[1].enabled = true;

            DOTween.Sequence().
            InsertCallback(0.75f, () => 
            {
                m_RoleAs[1].enabled = false;
                m_RoleAs[2].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_cola, 1);
            }).
            InsertCallback(1.5f, () => 
            {
                m_RoleAs[2].enabled = false;
                // A wrong recipe ends on frame 3 instead of 4, which shakes while a fall sound
                // plays.
                m_RoleAs[3].enabled = true;

                m_RoleAs[3].rectTransform.DOShakeScale(1, 0.2f);

                SoundManager.Instance.PlayEffect(SoundName.effect_fall, 1);
            });
        }
    }
}
