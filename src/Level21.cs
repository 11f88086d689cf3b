/*
 * Drives a level of nested worlds shown as panels. Leaving a world is always the same tween: the
 * world's RectTransform grows to 1500×1500, scales to 0.07 and moves to a fixed anchor over 2
 * seconds, after which the next world's roles change. Failure paths (timeout, tree clicks, second
 * kettle) and progress paths (first kettle, jump) reuse this transition. Most timing is chained in
 * DOTween sequences and callbacks rather than coroutines. The inherited m_StepNow, m_RoomEnable
 * and bag records track progress.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class Level21 : LevelBase
{
    public Image[] m_World1Role;

    public Image[] m_World2Role;

    public Image[] m_World3Role;

    public Image[] m_InnerWorldRole;

    /// <summary>
    /// Element 0 is the first world's panel and element 1 the second; whichever is still active in
    /// the hierarchy marks the current world.
    /// </summary>
    public RectTransform[] m_WorldTrans;

    public RectTransform m_InnerWorld;

    public RectTransform m_GyroTrans;

    /// <summary>
    /// Marks the level failed, then plays the transition for the first active world it finds,
    /// checking world 0 before world 1.
    /// </summary>
    public override void TimeFinish()
    {
        Failed(0, 0, 4);

        if (m_WorldTrans[0].gameObject.activeInHierarchy)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);

            m_WindowGame.MoveLevelPanel(2);

            // The three tweens run in parallel over 2 seconds; only the move carries the
            // completion callback.
            m_WorldTrans[0].DOSizeDelta(new Vector2(1500, 1500), 2);
            m_WorldTrans[0].DOScale(new Vector2(0.07f, 0.07f), 2);
            m_WorldTrans[0].DOAnchorPos(new Vector2(131, 285), 2).OnComplete(() =>
              {
                  // Crossfades the second world's roles over 1.5 seconds.
                  m_World2Role[0].DOFade(0,1.5f);
                  m_World2Role[1].DOFade(1, 1.5f);
                  SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);
              });
        }
        else if(m_WorldTrans[1].gameObject.activeInHierarchy)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);

            m_WindowGame.MoveLevelPanel(2);

            m_WorldTrans[1].DOSizeDelta(new Vector2(1500, 1500), 2);
            m_WorldTrans[1].DOScale(new Vector2(0.07f, 0.07f), 2);

            m_WorldTrans[1].DOAnchorPos(new Vector2(174, 235), 2).OnComplete(() =>
              {
                  m_World3Role[0].DOFade(0, 1.5f);
                  m_World3Role[1].DOFade(1, 1.5f);
                  SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);
              });
        }



    }

    /// <summary>
    /// Marks the level failed with achievement 1. The transition out of the first world starts
    /// after a 1 second delay so the click sound plays first.
    /// </summary>
    public void TreeClick1()
    {
        Failed(0, 0, 5);
        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_wohe, 1);

        CoroutineManager.Instance.DelayTime(1.0f, () => 
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);

            m_WindowGame.MoveLevelPanel(2);

            m_WorldTrans[0].DOSizeDelta(new Vector2(1500, 1500), 2);
            m_WorldTrans[0].DOScale(new Vector2(0.07f, 0.07f), 2);
            m_WorldTrans[0].DOAnchorPos(new Vector2(131, 285), 2).OnComplete(() =>
            {
                m_World2Role[0].DOFade(0, 1.5f);
                m_World2Role[1].DOFade(1, 1.5f);


            SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);
            });
        }, null);
    }

    /// <summary>
    /// Same as TreeClick1 but leaves the second world, targeting anchor (174, 235).
    /// </summary>
    public void TreeClick2()
    {
        Failed(0, 0, 5);

        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_wohe, 1);

        CoroutineManager.Instance.DelayTime(1.0f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);

            m_WindowGame.MoveLevelPanel(2);

            m_WorldTrans[1].DOSizeDelta(new Vector2(1500, 1500), 2);
            m_WorldTrans[1].DOScale(new Vector2(0.07f, 0.07f), 2);
            m_WorldTrans[1].DOAnchorPos(new Vector2(174, 235), 2).OnComplete(() =>
            {
                m_World3Role[0].DOFade(0, 1.5f);
                m_World3Role[1].DOFade(1, 1.5f);
                SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);
            });
        }, null);
    }


    public void SetL21Kettle1()
    {
        // Blocks input on the loading background until the final callback clears it about 4.75
        // seconds later.
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;

        SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);

        // Timeline: tilt 0.5s, wait 0.5s, instant fade, shrink 0.25s, wait 0.75s, so the
        // transition begins at 2.0s.
        DOTween.Sequence()
           .Append(m_World1Role[3].rectTransform.DORotate(new Vector3(0, 0, 45), 0.5f))
            .AppendInterval(0.5f)
            .Append(m_World1Role[3].DOFade(0, 0))
            .Append(m_World1Role[2].rectTransform.DOScale(Vector3.zero, 0.25f))
           .AppendInterval(0.75f)
           .AppendCallback(() =>
           {
               SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);

               m_RoomEnable[3] = true;

                //动画
                m_WindowGame.MoveLevelPanel(2);
               m_WorldTrans[0].DOSizeDelta(new Vector2(1500, 1500), 2);
               m_WorldTrans[0].DOScale(new Vector2(0.07f, 0.07f), 2);
               // Cleanup waits 0.75s after the 2s move, unlike TimeFinish, which reacts as soon as
               // the move ends.
               DOTween.Sequence()
                .Append(m_WorldTrans[0].DOAnchorPos(new Vector2(131, 285), 2))
                .AppendInterval(0.75f)
                .AppendCallback(() => {
                    // Deactivates the first world and its overlay role so the second world's role
                    // 2 is left in view.
                    m_World2Role[0].enabled = false;
                   m_World2Role[1].gameObject.SetActive(false);
                   m_WorldTrans[0].gameObject.SetActive(false);
                   m_World2Role[2].enabled = true;
                   SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);

                    UIRoot.Instance.m_LoadingBG.raycastTarget = false;
                });
           });

    }


    public void SetL21Kettle2()
    {
        // Failure is reported at once with a delay argument of 8, while the animation below plays
        // out.
        Failed(0, 0, 8);
        GetAchieve(2);

        SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);

        // The crying image appears at 1.0s, shakes for 1s, then waits 0.75s, so the transition
        // starts at 2.75s.
        DOTween.Sequence()
          .Append(m_World2Role[6].rectTransform.DORotate(new Vector3(0, 0, 45), 0.5f))
           .AppendInterval(0.5f)
           .Append(m_World2Role[6].DOFade(0, 0))
            .AppendCallback(() =>
            {
                m_World2Role[3].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_cr, 1);
                SoundManager.Instance.PlayEffect(SoundName.effect_cry, 1);
            })
                       .Append(m_World2Role[3].rectTransform.DOShakeScale(1, 0.1f, 100, 90))
           .AppendInterval(0.75f)
           .AppendCallback(() =>
           {
               SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);

               m_RoomEnable[3] = true;

                //动画
                m_WindowGame.MoveLevelPanel(2);
               m_WorldTrans[1].DOSizeDelta(new Vector2(1500, 1500), 2);
               m_WorldTrans[1].DOScale(new Vector2(0.07f, 0.07f), 2);
               DOTween.Sequence()
                .Append(m_WorldTrans[1].DOAnchorPos(new Vector2(175, 235), 2))
                .AppendInterval(0.75f)
                .AppendCallback(() => {
                   SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);

                    m_World3Role[0].DOFade(0, 1.5f);
                    m_World3Role[1].DOFade(1, 1.5f);
                });
           });
    }

    public void SetL21Axe()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_stick, 1);
        // Resets the axe to its start position so repeated uses replay the same 0.25s swing.
        m_World2Role[7].rectTransform.anchoredPosition = new Vector2(-540, -103);

        Sequence seq = DOTween.Sequence();
          seq.Append(m_World2Role[7].rectTransform.DOAnchorPos(new Vector2(-569.5f,-33), 0.25f));
        // The outcome depends on whether the salt operation was recorded earlier, so salt then axe
        // leads to step 7 and axe alone to step 3.
        if (m_OperationDic.ContainsKey("SetL21Salt"))
        {
            m_WindowBag.DeleteItem("L21Axe");

            seq.AppendCallback(() => {
                // Runs after the swing. It makes elements 8–10 unclickable and 12 clickable, and
                // swaps image 8 for 11 by color.
                m_World2Role[8].raycastTarget = m_World2Role[9].raycastTarget = m_World2Role[10].raycastTarget = false;
                m_World2Role[12].raycastTarget =  true;


                m_World2Role[8].color = Color.clear;
                m_World2Role[11].color = Color.white;


            });

            // Set immediately, not after the swing, so the step changes before the visuals do.
            m_StepNow = 7;
        }
        else
        {
            m_StepNow = 3;
        }
        // Appended last, so the axe hides after the swing and after any salt callback.
        seq.AppendCallback(() => 
        {
            m_World2Role[7].color = new Color(1, 1, 1, 0);
        });

    }

    public void SetL21Salt()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_light, 1);
    }



    public void JumpClick()
    {
        // Success is reported at the start with a delay argument of 13, covering the long
        // animation that follows.
        Success(1, 1, 13);

        GetAchieve(0);

        m_World2Role[4].enabled = true;

        SoundManager.Instance.PlayEffect(SoundName.effect_wohe, 1);

        // The jump image rises to y = 360 over 1 second before being swapped for the spinning
        // image.
        DOTween.Sequence().Append(m_World2Role[4].rectTransform.DOAnchorPosY(360, 1))
            .AppendCallback(() => { 
            
            SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1);

            m_World2Role[4].enabled = false;
            m_World2Role[5].enabled = true;

            // Spins endlessly, one turn every 2 seconds at linear speed; nothing in this level
            // stops it.
            m_World2Role[5].rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

            m_InnerWorldRole[0].rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);


            DOTween.Sequence().Append(m_World2Role[5].rectTransform.DOAnchorPosY(-100, 2))
            .AppendCallback(() => { m_WindowGame.MoveLevelPanel(2); })
            .Append(m_InnerWorld.DOAnchorPosY(1624, 0.25f))
            .AppendCallback(() =>m_InnerWorldRole[0].rectTransform.DOScale(new Vector2(1.8f, 1.8f), 3).SetDelay(1))
            .Append(m_InnerWorldRole[0].rectTransform.DOAnchorPosY(-230, 4).SetEase(Ease.Linear))
            .AppendCallback(() => 
            {
                // Swaps the falling role for the impact images as the descent ends.
                m_InnerWorldRole[0].enabled = false;
                m_InnerWorldRole[1].enabled = m_InnerWorldRole[2].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_boom,1);

            }).AppendInterval(0.75f)
           .AppendCallback(() =>
           {
               SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);

               // Same transition out of the second world as TreeClick2, but it also deactivates
               // that world afterwards.
               m_WorldTrans[1].DOSizeDelta(new Vector2(1500, 1500), 2);
               m_WorldTrans[1].DOScale(new Vector2(0.07f, 0.07f), 2);
               m_WorldTrans[1].DOAnchorPos(new Vector2(174, 235), 2).OnComplete(() =>
               {
                   m_World3Role[0].enabled = false;
                   m_World3Role[1].gameObject.SetActive(false);
                   m_WorldTrans[1].gameObject.SetActive(false);
                   m_World3Role[2].enabled = true;
                   SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);

                   // Kills the gyro's existing DOTweenAnimation tweens so they do not fight the
                   // rotations below.
                   m_GyroTrans.GetComponent<DOTweenAnimation>().DOKill();

                   // Wobble: to 8° in 0.15s, then three 0.3s yoyo passes ending at -8°, then to
                   // -60° in 0.5s, for 1.55 seconds in total.
                   DOTween.Sequence().Append(m_GyroTrans.DORotate(new Vector3(0, 0, 8),0.15f))
                   .Append(m_GyroTrans.DORotate(new Vector3(0, 0, -8), 0.3f).SetLoops(3, LoopType.Yoyo))
                   .Append(m_GyroTrans.DORotate(new Vector3(0, 0, -60), 0.5f));

               });
           });

        });
    }
}
