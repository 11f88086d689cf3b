/*
 * Drives the outcomes of this level's interactions: each handler calls Success or Failed from
 * LevelBase, may grant an achievement by index, and then swaps UI images and plays sounds, often
 * on a DOTween timeline. SetL14BallLeaf and SetL14Silicon form a pair that reaches FinalSuccess
 * only when the other's name is already a key in m_OperationDic, so either may come second. Each
 * failing handler starts a looping sound, runs its animation, then stops the loop, plays a closing
 * effect and shows a reaction image from m_RoleAs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 第14章控制类
/// </summary>
public class Level14 : LevelBase
{
    /// <summary>
    /// Role images by index: 0 is the starting image hidden by every outcome, 1 and 2 are failure
    /// reactions, and 3 is shown on success.
    /// </summary>
    public Image[] m_RoleAs;

    /// <summary>
    /// Index 0 is the starting screen, replaced by 1 after the fire and by 2 after the light.
    /// </summary>
    public Image[] m_TVs;

    public Image[] m_Dogs;

    public Image m_TVOpen;

    public Image m_Light;

    /// <summary>
    /// Index 1 is scaled with a negative x, so it shows as a mirror image of index 0.
    /// </summary>
    public RectTransform[] m_Fires;

    /// <summary>
    /// Grown to full size and shrunk back to zero by SetL14BallLight.
    /// </summary>
    public RectTransform m_Bammm;

    /// <summary>
    /// 球仪和硅胶交互
    /// </summary>
    public void SetL14BallLeaf()
    {
        // Only proceeds once the paired silicon interaction is already recorded.
        if (!m_OperationDic.ContainsKey("SetL14Silicon"))
            return;

        FinalSuccess();
    }

    /// <summary>
    /// 硅胶和球仪交互
    /// </summary>
    public void SetL14Silicon()
    {
        if (!m_OperationDic.ContainsKey("SetL14BallLeaf"))
            return;

        FinalSuccess();
    }

    /// <summary>
    /// 最后交互成功
    /// </summary>
    public void FinalSuccess()
    {
        Success(1, 1, 3f);

        GetAchieve(0);

        // The spark sound started below loops and is not stopped in this method.
        m_TVOpen.enabled = m_Light.enabled = true;
        m_RoleAs[0].gameObject.SetActive(false);
        m_RoleAs[3].gameObject.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
        SoundManager.Instance.PlayEffect(SoundName.effect_dianliu, 1);
    }

    /// <summary>
    /// 球仪和灯泡交互
    /// </summary>
    public void SetL14BallLight()
    {
        Failed(0, 0, 3.5f);

        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_dianliu, true);
        // Timeline: the boom plays and the bang grows over 1.0–1.15s, shakes from 1.15 to 2.15s,
        // and the TV switches to image 2 at 1.5s. The bang then shrinks from 2.15 to 2.3s, and the
        // reaction follows at 2.3s.
        Sequence q = DOTween.Sequence()
            .InsertCallback(1f,delegate {
                SoundManager.Instance.PlayEffect(SoundName.effect_boom, 1);
            })
            .Insert(1f,m_Bammm.DOScale(Vector3.one,0.15f).SetEase(Ease.OutBack))
            .Insert(1.15f,m_Bammm.DOShakeRotation(1,new Vector3(0,0,5),100,90,true))
            .InsertCallback(1.5f,delegate {
                m_TVs[0].enabled = false;
                m_TVs[2].enabled = true;
            })
            .Insert(2.15f,m_Bammm.DOScale(Vector3.zero,0.15f))
            .InsertCallback(2.3f,delegate {
                // Stops the electric loop started before the sequence.
                SoundManager.Instance.StopEffectLoop();
                SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
                m_RoleAs[0].gameObject.SetActive(false);
                m_RoleAs[1].enabled = true;
            })
            ;
    }

    /// <summary>
    /// 球仪和雨水交互
    /// </summary>
    public void SetL14BallWater()
    {
        Failed(0, 0, 3f);

        SoundManager.Instance.PlayEffect(SoundName.effect_water, true);

        // There is no animation here, only a 2s delay before the loop stops and the reaction
        // shows.
        DOTween.Sequence()
            .InsertCallback(2f,delegate {
                SoundManager.Instance.StopEffectLoop();
                SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
                m_RoleAs[0].gameObject.SetActive(false);
                m_RoleAs[1].enabled = true;
            })
            ;
    }

    /// <summary>
    /// 球仪和火把交互
    /// </summary>
    public void SetL14BallFire()
    {
        Failed(0, 0, 5.25f);

        SoundManager.Instance.PlayEffect(SoundName.effect_burn, true);
        // The two flames grow over 1.0–1.15s and pulse until 3.15s. The TV switches to image 1 at
        // 2.15s, the flames shrink over 3.15–3.3s, and the reaction follows at 3.3s.
        Sequence q = DOTween.Sequence()
            .Insert(1f,m_Fires[0].DOScale(Vector3.one,0.15f))
            .Insert(1f,m_Fires[1].DOScale(new Vector2(-1, 1), 0.15f))
            .Insert(1.15f,m_Fires[0].DOScale(new Vector2(1.1f, 1.1f), 0.5f).SetLoops(4, LoopType.Yoyo))
            .Insert(1.15f,m_Fires[1].DOScale(new Vector2(-1.1f, 1.1f), 0.5f).SetLoops(4, LoopType.Yoyo))
            .InsertCallback(2.15f,delegate {
                m_TVs[0].enabled = false;
                m_TVs[1].enabled = true;
            })
            .Insert(3.15f,m_Fires[0].DOScale(Vector2.zero,0.15f))
            .Insert(3.15f,m_Fires[1].DOScale(Vector2.zero,0.15f))
            .InsertCallback(3.3f,delegate {
                SoundManager.Instance.StopEffectLoop();
                SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
                m_RoleAs[0].gameObject.SetActive(false);
                m_RoleAs[1].enabled = true;
            })
            ;
    }

    /// <summary>
    /// 球仪和小狗交互
    /// </summary>
    public void SetL14Ball()
    {
        Failed(0, 0, 3f);

        GetAchieve(2);
        SoundManager.Instance.PlayEffect(SoundName.effect_wang1, true);
        // At 0.75s the dog image swaps. The second dog slides to x -1000 over 1.5–2.0s, and at
        // 2.25s the reaction appears and the bark loop stops.
        DOTween.Sequence()
            .InsertCallback(0.75f,delegate {
                m_Dogs[0].gameObject.SetActive(false);
                m_Dogs[1].enabled = true;
            })
            .Insert(1.5f,m_Dogs[1].rectTransform.DOAnchorPosX(-1000, 0.5f).SetEase(Ease.Linear))
            .InsertCallback(2.25f,delegate {
                m_RoleAs[2].enabled = true;
                SoundManager.Instance.StopEffectLoop();
                SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
            })
            ;
    }
}
