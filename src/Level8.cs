/*
 * Plays one level's scripted scenes. Each public handler starts a DOTween timeline that switches
 * which Image in a role array is enabled to show the next pose, moves or scales transforms, and
 * times sounds to match those switches. Init plays an opening pop and starts a looping effect,
 * which Update stops once the player reaches room 1. RoleEClick ends the level in failure and
 * RoleESuccess in success, each also granting an achievement. RoleESuccess hides m_RoleE[2], the
 * pose that SetL8Stone leaves showing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level8 : LevelBase
{
    public Image[] m_RoleA;       
    public Image[] m_RoleD;
    public Image[] m_RoleE;
    public Image[] m_Snakes;
    public Image m_Stone;
    public Image m_Light;
    public RectTransform m_ChatTrans;
    public RectTransform[] m_RoleABCTrans;
    public RectTransform m_BoomTrans;
    /// <summary>
    /// Set on the first frame in room 1 so the voice line plays once per visit, and cleared on
    /// leaving so a later visit plays it again.
    /// </summary>
    private bool m_Talk = false;

    public override void Init() 
    {
        base.Init();

        // The pop grows to full size in 0.1s. Six 0.1s yoyo halves then swing it between 1.3 and
        // 1, ending back at 1 at 0.7s, where it shrinks to nothing in 0.1s.
        DOTween.Sequence().InsertCallback(0, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_qm);
        }).Insert(0, m_BoomTrans.DOScale(Vector3.one, 0.1f))
        .Insert(0.1f, m_BoomTrans.DOScale(new Vector2(1.3f,1.3f), 0.1f).SetLoops(6, LoopType.Yoyo)).Insert(0.7f, m_BoomTrans.DOScale(Vector2.zero, 0.1f));

        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
    }
    private void Update()
    {
        if (m_RoomIndex == 1)
        {
            if (!m_Talk)
            {
                // Stops the loop started in Init before the voice line, so the two don't overlap.
                SoundManager.Instance.StopEffectLoop();

                SoundManager.Instance.PlayEffect(SoundName.effect_hmsh);

                m_Talk = true;
            }
        }
        else
        {
            if (m_Talk)
            {
                m_Talk = false;
            }
        }
    }
    public void Btn_Go()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        m_WindowGame.MoveLevelPanel(0);

        m_StepNow = 0;

        m_WindowGame.m_LevelNextPrevs[0].enabled = false;

        m_RoleABCTrans[0].gameObject.SetActive(true);

        // Group 0 slides to x 375 between 0.25s and 0.5s. The chat bubble pops in at 0.5s, when
        // the delayed mmsh sound also starts, and shrinks away at 4s.
        DOTween.Sequence().Insert(0.25f, m_RoleABCTrans[0].DOAnchorPosX(375,0.25f))
       .Insert(0.5f, m_ChatTrans.DOScale(Vector3.one, 0.25f)).Insert(4, m_ChatTrans.DOScale(Vector3.zero, 0.25f));

        SoundManager.Instance.PlayEffectDelay(SoundName.effect_mmsh, 0.5f);

        SoundManager.Instance.PlayEffect(SoundName.effect_fly);
    }

    public void RoleBCClick()
    {
        GetAchieve(2);

        m_RoleABCTrans[0].gameObject.SetActive(false);

        m_RoleABCTrans[1].gameObject.SetActive(true);

        m_RoleA[1].enabled = true;

        // The -1 loop count makes this x-only shake run forever. Group 1 waits one second and then
        // slides to x 800, and the fly sound starts halfway through that wait.
        m_RoleA[1].rectTransform.DOShakeScale(0.1f, new Vector3(0.1f, 0, 0), 100).SetLoops(-1);

        m_RoleABCTrans[1].DOAnchorPosX(800, 0.5f).SetDelay(1);

        SoundManager.Instance.PlayEffectDelay(SoundName.effect_fly,0.5f);
    }

    public void RoleEClick()
    {
        Failed(0, 0, 3);

        GetAchieve(1);

        m_RoleA[0].enabled = m_RoleA[1].enabled = false;

        m_RoleA[2].enabled = true;

        // A's pose 2 runs to x -1100 by 0.5s, when D switches from pose 0 to pose 1. At 0.75s both
        // hide while D's pose 2 flies to x -800 with an overshooting ease, landing in pose 3 at
        // 1.75s.
        DOTween.Sequence().Insert(0, m_RoleA[2].rectTransform.DOAnchorPosX(-1100, 0.5f).SetEase(Ease.Linear))
            .InsertCallback(0.5f, () =>
            {
                m_RoleD[0].enabled = false;

                m_RoleD[1].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_dida);
            })
            .InsertCallback(0.75f, () =>
             {
                 m_RoleD[1].enabled = m_RoleA[2].enabled = false;

                 m_RoleD[2].enabled = true;

                 SoundManager.Instance.PlayEffect(SoundName.effect_fly);

             }).Insert(0.75f, m_RoleD[2].rectTransform.DOAnchorPosX(-800, 1).SetEase(Ease.OutBack)).InsertCallback(1.75f, () =>
             {
                 m_RoleD[2].enabled = false;

                 m_RoleD[3].enabled = true;

                 SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);
             });
    }

    public void SetL8Stone()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_throw);

        // The stone reaches (9,15) at 1s and is swapped for the snake, which is carried to
        // (-25,-605) by 2s. E and D then switch to pose 1, and D moves to (-1140,482) by 3s. The
        // light fades in by 4s, when E switches to pose 2.
        DOTween.Sequence().Insert(0, m_Stone.rectTransform.DOAnchorPos(new Vector2(9, 15), 1))
            .InsertCallback(1,  () =>
             {
                 m_Stone.enabled = false;

                 m_Snakes[0].enabled = false;

                 m_Snakes[1].enabled = true;

                 SoundManager.Instance.PlayEffect(SoundName.effect_throw);
             })
            .Insert(1, m_Snakes[1].rectTransform.DOAnchorPos(new Vector2(-25, -605), 1))
            .InsertCallback(2, () =>
            {
                m_RoleE[0].enabled = m_RoleD[0].enabled = false;

                m_RoleE[1].enabled = m_RoleD[1].enabled = true;

                // Clears any rotation on D's pose 1, so it travels upright.
                m_RoleD[1].rectTransform.rotation = Quaternion.identity;

                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            })
            .Insert(2, m_RoleD[1].rectTransform.DOAnchorPos(new Vector2(-1140, 482), 1))
            .InsertCallback(3,  () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_light);
            })
             .Insert(3, m_Light.DOFade(1, 1)).InsertCallback(4, () =>
             {
                 m_RoleE[1].enabled = false;

                 m_RoleE[2].enabled = true;
             });
    }

    public void RoleESuccess()
    {
        Success(1, 1, 5);

        GetAchieve(0);

        m_RoleA[0].enabled = m_RoleA[1].enabled = false;

        m_RoleA[2].enabled = true;

        // A walks to x -1115 by 1s, switches to pose 3 and tips 45 degrees by 2s, then hides as E
        // shows pose 3. At 3s group 2 appears, slides to x -962 and pulses in four 1s shakes.
        DOTween.Sequence().Insert(0, m_RoleA[2].rectTransform.DOAnchorPosX(-1115, 1).SetEase(Ease.Linear))
        .InsertCallback(1, () =>
        {
            m_RoleA[2].enabled = false;

            m_RoleA[3].enabled = true;

            SoundManager.Instance.PlayEffect(SoundName.effect_fall);
        })
        .Insert(1, m_RoleA[3].rectTransform.DORotate(new Vector3(0, 0, 45), 1))
        .InsertCallback(2,  () =>
         {
             m_RoleA[3].enabled = m_RoleE[2].enabled = false;

             m_RoleE[3].enabled = true;

             SoundManager.Instance.PlayEffectDelay(SoundName.effect_camera,0.5f);

         }).InsertCallback(3, () =>
         {
             m_RoleABCTrans[2].gameObject.SetActive(true);

             m_RoleABCTrans[2].DOShakeScale(1, 0.3f, 100).SetLoops(4);

             SoundManager.Instance.PlayEffectDelay(SoundName.effect_wohe, 0.5f);
         })
        .Insert(3, m_RoleABCTrans[2].DOAnchorPosX(-962, 0.5f));
    }
}
