/*
 * Handles item uses in a scene with vendors and two raider images. SetL13Raider1 plays the failure
 * animation and SetL13Raider2 the success one. GetL13Cola and GetL13RaiderMotor call StellFail
 * unless m_OperationDic already holds a "SetL13Lighter" key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level13 : LevelBase
{
    public Image[] m_Vendors;
    public Image[] m_RoleAs;
    public Image m_RaiderBroken;
    public RectTransform[] m_RaiderTrans;


    public void SetL13Lighter()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_ligher, 1);
        SoundManager.Instance.PlayEffectDelay(SoundName.effect_laugh1, 0.25f);
    }

    public void SetL13Cola()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_laugh1, 1);
    }

    public void SetL13Raider1()
    {
        Failed(0, 0, 3f);
        GetAchieve(1);

        m_RoleAs[0].gameObject.SetActive(false);

        SoundManager.Instance.PlayEffect(SoundName.effect_mada);

        // From makes raider 0 start at X -1360 and slide to its placed X in 0.5s, then tip 180
        // degrees. At 0.75s it moves to (-1136, -538) and tilts to 230, and at 1s the broken image
        // replaces it.
        DOTween.Sequence().
            Append(m_RaiderTrans[0].DOAnchorPosX(-1360, 0.5f).From().SetEase(Ease.Linear)).
            Append(m_RaiderTrans[0].DORotate(new Vector3(0, 0, 180), 0.25f).SetEase(Ease.Linear)).
            Insert(0.75f, m_RaiderTrans[0].DOAnchorPos(new Vector2(-1136f, -538f), 0.25f)).
            Insert(0.75f, m_RaiderTrans[0].DORotate(new Vector3(0, 0, 230), 0.1f)).
            InsertCallback(1f, () =>
            {
                m_RaiderTrans[0].gameObject.SetActive(false);
                m_RaiderBroken.enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_boom);
            }).
            InsertCallback(1.75f, () =>
            {
                m_RoleAs[2].enabled = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            });
    }

    public void SetL13Raider2()
    {
        Success(1, 1, 2f);
        GetAchieve(0);

        m_RoleAs[0].gameObject.SetActive(false);

        SoundManager.Instance.PlayEffect(SoundName.effect_mada, true);

        // Raider 1 slides in the same way, then spins eight full turns of 0.25s each, 2s in all.
        DOTween.Sequence().
            Append(m_RaiderTrans[1].DOAnchorPosX(-1360, 0.5f).From().SetEase(Ease.Linear)).
            Append(m_RaiderTrans[1].DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(8, LoopType.Restart));
    }

    public void GetL13Cola()
    {
        // Once a "SetL13Lighter" entry exists, taking these items has no effect; before it, either
        // one fails the level.
        if(m_OperationDic.ContainsKey("SetL13Lighter"))
        {
            return;
        }
        StellFail();
    }

    public void GetL13RaiderMotor()
    {
        if(m_OperationDic.ContainsKey("SetL13Lighter"))
        {
            return;
        }
        StellFail();
    }

    public void StellFail()
    {
        Failed(0, 0, 2f);

        GetAchieve(2);

        m_Vendors[0].enabled = false;
        m_Vendors[1].enabled = true;

        m_RoleAs[0].gameObject.SetActive(false);

        SoundManager.Instance.PlayEffect(SoundName.effect_emm);
        // The vendor swap and hidden role happen at once; m_RoleAs[1] appears 0.75s later.
        CoroutineManager.Instance.DelayTime(0.75f, () =>
        {
            m_RoleAs[1].enabled = true;

            SoundManager.Instance.PlayEffect(SoundName.effect_dui);
        });
    }
}
