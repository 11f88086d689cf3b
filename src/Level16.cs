/*
 * Runs this level: OnOpen plays an intro of two chat bubbles and a shaking graphic, and sets
 * m_StepNow to 0 only at its 5s mark. Either way of opening the drawer closes the lock popup and
 * reveals one of two dog chains, and the second also sets m_StepNow to 3. Using the first chain
 * fails while the role and the dog move apart, using the second succeeds, and clicking the dog
 * fails with a short reaction.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 第16章主控类
/// </summary>
public class Level16 : LevelBase
{
    public Image m_RoleA;

    public Image m_LockTrigger;

    public Image m_Drawer;

    public Image[] m_RoleAs;

    public RectTransform m_MoveTrans;
    
    public RectTransform m_DogTrans;

    public RectTransform[] m_Chats;

    public RectTransform m_DongTrans;

    public GameObject[] m_DogChains;

    public override void OnOpen()
    {
        base.OnOpen();

        SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1);
        // Bubble 0 shows from 0s to 4s and bubble 1 from 2s to 5s. At 5s the step is set, and the
        // graphic grows, shakes over 5.25–6.25s and shrinks by 6.5s.
        DOTween.Sequence()
            .Insert(0,m_Chats[0].DOScale(Vector3.one,0.25f).SetEase(Ease.OutBack))
            .Insert(2f,m_Chats[1].DOScale(Vector3.one,0.25f).SetEase(Ease.OutBack))
            .InsertCallback(2f,delegate {
                SoundManager.Instance.PlayEffect(SoundName.effect_hmsh, 1);
            })
            .Insert(4f,m_Chats[0].DOScale(Vector3.zero,0.1f))
            .Insert(5f,m_Chats[1].DOScale(Vector3.zero,0.1f))
            .InsertCallback(5f,delegate {
                SoundManager.Instance.PlayEffect(SoundName.effect_gm, 1);
                m_StepNow = 0;
            })
            .Insert(5f,m_DongTrans.DOScale(Vector3.one,0.25f).SetEase(Ease.OutBack))
            .Insert(5.25f,m_DongTrans.DOShakeRotation(1, new Vector3(0, 0, 30), 100, 90, true))
            .Insert(6.25f,m_DongTrans.DOScale(Vector3.zero,0.25f))
            ;
    }

    /// <summary>
    /// 点击小狗
    /// </summary>
    public void DogClick()
    {
        Failed(0, 0, 3f);
        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_wang1, 1);
        CoroutineManager.Instance.DelayTime(0.75f, delegate{
            m_RoleA.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
        });
    }

    /// <summary>
    /// 交互错误的小狗铁链
    /// </summary>
    public void SetL16DogChain1()
    {
        Failed(0, 0, 3f);
        GetAchieve(2);

        m_RoleAs[0].enabled = true;
        DOTween.Sequence()
            .Append(m_MoveTrans.DOAnchorPosX(375,0.75f).SetEase(Ease.Linear))
            .InsertCallback(0.75f,delegate {
                m_RoleAs[0].enabled = false;
                m_RoleAs[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_broken, 1);
            })
            .Insert(0.75f,m_DogTrans.DOAnchorPosX(-1300,1))
            .InsertCallback(1,delegate{
                SoundManager.Instance.PlayEffect(SoundName.effect_wang1, 1);
            })
            .InsertCallback(1.5f,delegate{
                SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
            })
            ;
    }

    /// <summary>
    /// 交互正确的小狗铁链
    /// </summary>
    public void SetL16DogChain2()
    {
        Success(1, 1, 2f);
        GetAchieve(0);

        m_RoleAs[0].enabled = true;
        m_MoveTrans.DOAnchorPosX(-277, 2);
        SoundManager.Instance.PlayEffect(SoundName.effect_wang2, 1);
    }

    /// <summary>
    /// 打开抽屉
    /// </summary>
    public void OpenDraw1()
    {
        m_WindowGame.ClosePop("Pop16Lock");
        // Stops the lock image from receiving further raycasts, so it can no longer be clicked.
        m_LockTrigger.raycastTarget = false;
        m_Drawer.enabled = true;
        m_DogChains[0].SetActive(true);
    }

    /// <summary>
    /// 打开抽屉
    /// </summary>
    public void OpenDraw2()
    {
        m_WindowGame.ClosePop("Pop16Lock");
        m_LockTrigger.raycastTarget = false;
        m_Drawer.enabled = true;
        // Unlike OpenDraw1, this path reveals chain 1 and moves the step to 3.
        m_DogChains[1].SetActive(true);

        m_StepNow = 3;
    }
}
