/*
 * Runs a timed level in which a monster slides toward the player, and the first interaction to
 * happen decides the outcome. OnOpen builds two tweens: a reusable jump and a single walk whose
 * completion is the timeout loss. In room 3, Update counts phone shakes and, after four, drops an
 * item and sets step 2. TVClick, MonsterClick and the two weapon setters each kill the walk,
 * report Success or Failed, and play a fight sequence. TVClick picks its result from whether
 * "SetL17Energy" and "SetL17Salt" are keys in m_OperationDic.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level17 : LevelBase
{
    public Image[] m_Monsters;
    public Image[] m_Fight;
    public Image[] m_Die;
    public Image m_RoleJump;
    public Image[] m_DropItems;
    public Image[] m_TVs;

    public GameObject m_RoleTV;
    public RectTransform m_MoveTrans;

    /// <summary>
    /// Built once in OnOpen with auto-kill off, so each click can replay it instead of creating a
    /// new tween.
    /// </summary>
    private Tweener m_JumpTweener;
    private Tweener m_MoveTweener;

    /// <summary>
    /// Starts at 0, so the first counted tilt must go above +0.5 on y. After that, each swing past
    /// the opposite threshold adds one shake.
    /// </summary>
    private int m_ShakeDirection;
    private int m_ShakeCount;
    /// <summary>
    /// DropItem clears this flag, so Update stops counting and DropItem runs only once.
    /// </summary>
    private bool m_ShakeAble = true;

    public override void OnOpen()
    {
        base.OnOpen();
        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);

        // Rises 180 units in 0.25 s and comes back through the Yoyo second loop, 0.5 s in total.
        // The image is shown only while the tween plays.
        m_JumpTweener = m_RoleJump.rectTransform.DOAnchorPosY(180, 0.25f).SetLoops(2, LoopType.Yoyo).OnPlay(() =>
        {
            m_RoleJump.enabled = true;
        }).OnComplete(() =>
        {
            m_RoleJump.enabled = false;
        }).SetAutoKill(false).Pause();

        // Lasts m_Time - 2 seconds. If nothing kills it first, its OnComplete ends the level
        // showing m_Die[0]. The Kill(false) calls elsewhere stop it without running this callback.
        m_MoveTweener = m_Monsters[0].rectTransform.DOAnchorPos(new Vector2(200, 25), m_Time - 2).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_RoleTV.SetActive(false);
            SoundManager.Instance.StopEffectLoop();
            m_Monsters[0].enabled = m_Monsters[1].enabled = false;
            m_Die[0].enabled = true;
        });
    }

    private void Update()
    {
        if (!m_ShakeAble)
            return;

        if (m_RoomIndex != 3)
            return;

        // Example: readings of +0.6, -0.6, +0.6 and -0.6 raise the count to 4, and the fourth
        // reading triggers DropItem.
        if (m_ShakeDirection == 1)
        {
            if (Input.acceleration.y < -0.5f)
            {
                m_ShakeCount++;
                m_ShakeDirection = -1;
            }
        }
        else
        {
            if (Input.acceleration.y > 0.5f)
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

    public void DropItem()
    {
        m_ShakeAble = false;
        m_DropItems[0].raycastTarget = true;
        m_DropItems[1].rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        m_DropItems[0].rectTransform.DOAnchorPosY(-45, 2).SetEase(Ease.Linear);
        m_StepNow = 2;
    }

    public void JumpClick()
    {
        // While a jump is running it keeps playing forward rather than restarting mid-air.
        // Otherwise the jump restarts from the bottom.
        if (m_JumpTweener.IsPlaying())
        {
            m_JumpTweener.PlayForward();
        }
        else
        {
            m_JumpTweener.Restart();
        }
    }

    public void TVClick()
    {
        if (m_OperationDic.ContainsKey("SetL17Energy"))
        {
            if (m_OperationDic.ContainsKey("SetL17Salt"))
            {
                // Shifts the whole level so the monster lands near the centre. For example, a
                // monster at x=100 gives 275, and the result is clamped to ±750.
                var targetX = Mathf.Clamp(375 - m_Monsters[0].rectTransform.anchoredPosition.x, -750, 750);
                transform.DOLocalMoveX(targetX, 0.1f);
                Success(1, 1, 3);
                GetAchieve(0);
                m_MoveTweener.Kill(false);
                m_Fight[4].enabled = true;
                m_RoleTV.SetActive(false);
                SoundManager.Instance.StopEffectLoop();

                SoundManager.Instance.PlayEffect(SoundName.effect_omlt);
                // On this timeline the role moves to x 0 over 1 s. At 1 s the monster's
                // DOTweenAnimation is killed, fight frame 5 shows and the monster's scale shakes.
                // At 2 s fight frame 4 comes back.
                DOTween.Sequence()
                    .Insert(0, m_MoveTrans.DOAnchorPosX(0, 1f))
                    .InsertCallback(1, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_boom);

                        m_Monsters[0].GetComponent<DOTweenAnimation>().DOKill();
                        m_Fight[4].enabled = m_Monsters[1].enabled = m_Monsters[0].enabled = false;
                        m_Fight[5].enabled = true;
                        m_Monsters[0].rectTransform.DOShakeScale(0.25f, 0.1f, 100, 90);
                    })
                    .InsertCallback(2, () =>
                    {
                        m_Fight[4].enabled = true;
                        m_Fight[5].enabled = false;
                    });
            }
            else
            {
                // Having energy without salt fails and ends on m_Die[2], with no achievement
                // granted.
                var targetX = Mathf.Clamp(375 - m_Monsters[0].rectTransform.anchoredPosition.x, -750, 750);
                transform.DOLocalMoveX(targetX, 0.1f);
                Failed(0, 0, 3);
                m_MoveTweener.Kill(false);
                m_Fight[4].enabled = true;
                m_RoleTV.SetActive(false);
                SoundManager.Instance.StopEffectLoop();

                SoundManager.Instance.PlayEffect(SoundName.effect_fly);
                m_MoveTrans.DOAnchorPosX(0, 1f).OnComplete(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);

                    m_Fight[4].enabled = m_Monsters[1].enabled = m_Monsters[0].enabled = false;
                    m_Die[2].enabled = true;
                });
            }
        }
        else
        {
            // Without energy the click fails, grants achievement 2 and ends on m_Die[1].
            var targetX = Mathf.Clamp(375 - m_Monsters[0].rectTransform.anchoredPosition.x, -750, 750);
            transform.DOLocalMoveX(targetX, 0.1f);
            Failed(0, 0, 3);
            GetAchieve(2);
            m_MoveTweener.Kill(false);
            m_Fight[3].enabled = true;
            m_RoleTV.SetActive(false);
            SoundManager.Instance.StopEffectLoop();

            SoundManager.Instance.PlayEffect(SoundName.effect_fly);
            m_MoveTrans.DOAnchorPosX(0, 1f).OnComplete(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);

                m_Fight[3].enabled = m_Monsters[1].enabled = m_Monsters[0].enabled = false;
                m_Die[1].enabled = true;
            });
        }
    }

    /// <summary>
    /// Clicking the monster directly fails and grants achievement 1, whatever operations were done
    /// before.
    /// </summary>
    public void MonsterClick()
    {
        Failed(0, 0, 3);
        GetAchieve(1);
        m_MoveTweener.Kill(false);
        m_Fight[0].enabled = true;
        m_RoleTV.SetActive(false);
        SoundManager.Instance.StopEffectLoop();

        SoundManager.Instance.PlayEffect(SoundName.effect_fly);
        m_MoveTrans.DOAnchorPosX(0, 1f).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);

            m_Fight[0].enabled = m_Monsters[1].enabled = m_Monsters[0].enabled = false;
            m_Die[0].enabled = true;
        });
    }

    /// <summary>
    /// A failure sequence using fight frame 2 that ends on m_Die[0].
    /// </summary>
    public void SetL17Knife()
    {
        Failed(0, 0, 3);
        m_MoveTweener.Kill(false);
        m_Fight[2].enabled = true;
        m_RoleTV.SetActive(false);
        SoundManager.Instance.StopEffectLoop();

        SoundManager.Instance.PlayEffect(SoundName.effect_fly);
        m_MoveTrans.DOAnchorPosX(0, 1f).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);

            m_Fight[2].enabled = m_Monsters[1].enabled = m_Monsters[0].enabled = false;
            m_Die[0].enabled = true;
        });
    }

    /// <summary>
    /// Runs the same failure sequence as SetL17Knife but with fight frame 1. It leaves m_RoleTV and
    /// the looping effect as they are.
    /// </summary>
    public void SetL17Hummer()
    {
        Failed(0, 0, 3);
        m_MoveTweener.Kill(false);
        m_Fight[1].enabled = true;

        SoundManager.Instance.PlayEffect(SoundName.effect_fly);
        m_MoveTrans.DOAnchorPosX(0, 1f).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);

            m_Fight[1].enabled = m_Monsters[1].enabled = m_Monsters[0].enabled = false;
            m_Die[0].enabled = true;
        });
    }

    public void ChangeTV()
    {
        // Hides the first TV image and shows the second and third in its place.
        m_TVs[0].enabled = false;
        m_TVs[1].enabled = m_TVs[2].enabled = true;
    }
}
