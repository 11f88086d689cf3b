/*
 * Handles this level's clicks and item combinations: clicks on the noodles and the goldfish call
 * Failed and play short reactions, and the skill interaction moves two hands that change images in
 * turn. SetL15Card1 and SetL15Card2 each proceed only when the other's name is already a key in
 * m_OperationDic. Either path closes the L15CardSet1 popup, swaps L15CardSet1 for L15CardSet2 in
 * the bag and sets m_StepNow to 6, and then SetL15CardSet2 gives Success.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 第15章控制类
/// </summary>
public class Level15 : LevelBase
{
    /// <summary>
    /// Index 0 is the vendor's normal image, swapped for index 1 when the noodles are clicked.
    /// </summary>
    public Image[] m_Vendors;

    public Image[] m_RoleAs;

    public Image[] m_RoleGs;

    public Image[] m_JYs;

    public Image[] m_Hands;

    public RectTransform m_BangTrans;

    public RectTransform m_ChatTrans;

    /// <summary>
    /// 点击面条
    /// </summary>
    public void NoodleClick()
    {
        Failed(0, 0, 2f);
        GetAchieve(2);
        m_Vendors[0].enabled = false;
        m_Vendors[1].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_emm, 1);
        // The reaction image and sound wait 0.75s after the vendor's sound.
        CoroutineManager.Instance.DelayTime(0.75f, delegate{
            m_RoleAs[0].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
        });
    }

    /// <summary>
    /// 点击金鱼
    /// </summary>
    public void JYClick()
    {
        Failed(0, 0, 3f);
        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_fly, 1);
        m_RoleAs[1].enabled = true;
        // The role flies to x -970 over 0–0.75s. The bang grows over 0.25–0.5s, shakes until 1.5s
        // and shrinks over 1.5–1.75s, and at 1.5s the fish and role images change.
        DOTween.Sequence()
            .Insert(0,m_RoleAs[1].rectTransform.DOAnchorPosX(-970,0.75f))
            .Insert(0.25f,m_BangTrans.DOScale(Vector3.one,0.25f).SetEase(Ease.OutBack))
            .InsertCallback(0.25f,delegate {
                SoundManager.Instance.PlayEffect(SoundName.effect_gm, 1);
            })
            .Insert(0.5f,m_BangTrans.DOShakeRotation(1,new Vector3(0,0,30),100,90,true))
            .Insert(1.5f,m_BangTrans.DOScale(Vector3.zero,0.25f))
            .InsertCallback(1.5f,delegate {
                // The chained assignment sets both images in the same step.
                m_JYs[2].enabled = m_RoleAs[1].enabled = false;
                m_JYs[4].enabled = m_RoleAs[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_laugh2, 1);
                SoundManager.Instance.PlayEffect(SoundName.effect_dizziness, 1);
            })
            ;
    }

    /// <summary>
    /// 交互然迪教授与杰夫
    /// </summary>
    public void SetL15Skill()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_hand, 1);
        // Hand 0 moves over 0–0.75s and hand 1 over 0.75–1.5s. As each arrives, it hides itself
        // and swaps its goldfish image pair, 0→1 and then 2→3, and the final role swap comes at
        // 2.25s.
        DOTween.Sequence()
            .Insert(0,m_Hands[0].rectTransform.DOAnchorPos(new Vector2(-1356,-225),0.75f))
            .Insert(0.75f,m_Hands[1].rectTransform.DOAnchorPos(new Vector2(-1067,-187),0.75f))
            .InsertCallback(0.75f,delegate {
                m_JYs[0].enabled = false;
                m_JYs[1].enabled = true;
                m_Hands[0].enabled = false;
                SoundManager.Instance.PlayEffect(SoundName.effect_hand, 1);
                SoundManager.Instance.PlayEffect(SoundName.effect_a, 1);
            })
            .InsertCallback(1.5f,delegate {
                m_JYs[2].enabled = false;
                m_JYs[3].enabled = true;
                m_Hands[1].enabled = false;
                SoundManager.Instance.PlayEffect(SoundName.effect_a, 1);
            })
            .InsertCallback(2.25f,delegate {
                m_RoleGs[0].enabled = false;
                m_RoleGs[1].enabled = true;
            })
            ;
    }

    /// <summary>
    /// 交互2号卡卡牌
    /// </summary>
    public void SetL15Card2()
    {
        if (!m_OperationDic.ContainsKey("SetL15Card1"))
            return;

        // Closes the open card popup before the bag item it showed is replaced.
        m_WindowGame.ClosePop("L15CardSet1");

        m_WindowBag.DeleteItem("L15CardSet1");
        m_WindowBag.GetItem("L15CardSet2", true);

        m_StepNow = 6;
    }

    /// <summary>
    /// 交互1号卡卡牌
    /// </summary>
    public void SetL15Card1()
    {
        if (!m_OperationDic.ContainsKey("SetL15Card2"))
            return;

        m_WindowGame.ClosePop("L15CardSet1");
        m_WindowBag.DeleteItem("L15CardSet1");
        m_WindowBag.GetItem("L15CardSet2", true);

        m_StepNow = 6;
    }

    /// <summary>
    /// 卡卡牌和2号牌交互
    /// </summary>
    public void SetL15CardSet2()
    {
        Success(1, 1, 3f);
        GetAchieve(0);

        m_ChatTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Runs after base.Init, and passes false where the card handlers pass true to GetItem.
        m_WindowBag.GetItem("L15Coin", false);
        SoundManager.Instance.PlayEffect(SoundName.effect_laugh2, 1);
    }
}
