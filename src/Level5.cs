/*
 * Runs a level with intro chat bubbles, an accelerometer shake that drops flour, and thermometer
 * actions. Success needs both "SetL5Flour" and "SetL5HotThermometer" in m_OperationDic, in either
 * order, and whichever arrives second calls the shared Success. SetL5Thermometer turns the
 * thermometer into the bag item "L5HotThermometer" after a shake. The fire and pot actions take
 * failure paths. OnOpen creates the jump tween, so Jump relies on OnOpen having run.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level5 : LevelBase
{
    public Image[] m_Roles;
    public Image[] m_Thermometers;
    public Image m_Flour;
    public RectTransform[] m_Chats;

    /// <summary>
    /// Holds the last counted tilt direction, 1 or -1. Its initial value of 0 falls to the else
    /// branch, so the first counted tilt must be upward.
    /// </summary>
    int m_ShakeDirection;
    int m_ShakeCount;
    /// <summary>
    /// Cleared by DropFlour so Update stops counting after the first drop.
    /// </summary>
    bool m_ShakeAble = true;

    Tweener m_JumpTweener;

    public override void OnOpen()
    {
        base.OnOpen();
        SoundManager.Instance.PlayEffect(SoundName.effect_hmsh, 1);
        // The first bubble pops at 0s, the second with its sound at 2s, and they close at 4s and
        // 4.5s.
        DOTween.Sequence().Insert(0, m_Chats[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).Insert(2f, m_Chats[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).InsertCallback(2f,()=> { SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1); }).
            Insert(4f, m_Chats[0].DOScale(Vector3.zero, 0.1f)).Insert(4.5f, m_Chats[1].DOScale(Vector3.zero, 0.1f));
        m_JumpTweener = m_Roles[5].rectTransform.DOAnchorPosY(180, 0.25f).SetLoops(2, LoopType.Yoyo).OnPlay(() => { m_Roles[5].enabled = true; }).OnComplete(() => { m_Roles[5].enabled = false; }).SetAutoKill(false).Pause();
    }
    void Update()
    {
        if (!m_ShakeAble) return;
        if (m_RoomIndex != 3) return;
        // The direction must alternate, so a held tilt counts once. Example: y > 0.5 gives count
        // 1; y < -0.5 gives 2; y > 0.5 gives 3; y < -0.5 gives 4, which drops the flour.
        if (m_ShakeDirection == 1)
        {
            if (Input.acceleration.y < -0.5f) {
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
        // DropFlour clears m_ShakeAble, so this fires only once.
        if (m_ShakeCount >= 4) {
            DropFlour();
        }
    }

    public void DropFlour()
    {
        m_ShakeAble = false;
        m_Flour.raycastTarget = true;
        // The rotation and the fall to y = -45 run in parallel, both linear over 2s, so the flour
        // spins one full turn as it lands.
        m_Flour.rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        m_Flour.rectTransform.DOAnchorPosY(-45, 2).SetEase(Ease.Linear);
        m_StepNow = 7; 
    }
    public void SetL5PotRole()
    {
        Failed(0, 0, 3);
        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_water, 1);
        CoroutineManager.Instance.DelayTime(1f, () => {
            m_Roles[2].enabled = false;
            m_Roles[4].enabled = true;
            // 24 restarts of a 0.1s shake keep the role trembling for about 2.4s.
            m_Roles[4].rectTransform.DOShakeScale(0.1f, new Vector2(0.1f, 0.1f)).SetLoops(24, LoopType.Restart);
            SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
        });
    }

    public void SetL5ThermometerFire()
    {
        Failed(0, 0, 3);
        GetAchieve(2);
        SoundManager.Instance.PlayEffect(SoundName.effect_burn, 1);
        // Appended steps run in order: a 1.2s shake (12 × 0.1s), the swap to the broken image, a
        // 0.25s scale-up, a 0.25s pause, then the role image appears.
        DOTween.Sequence().Append(m_Thermometers[0].rectTransform.DOShakeScale(0.1f, new Vector2(0.2f, 0.2f)).SetLoops(12, LoopType.Restart)).
            AppendCallback(() => { m_Thermometers[0].enabled = false; m_Thermometers[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_broken, 1);
            }).Append(m_Thermometers[1].rectTransform.DOScale(Vector3.one, 0.25f)).AppendInterval(0.25f).
            AppendCallback(() => { m_Roles[3].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
            });
    }

    public void SetL5Thermometer()
    {
        // Input stays blocked for the 0.8s shake (8 × 0.1s) and is released only once the item is
        // granted.
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_burn, 1);
        m_Thermometers[2].rectTransform.DOShakeScale(0.1f, new Vector2(0.1f, 0.1f)).SetLoops(8, LoopType.Restart).OnComplete(() => {
            m_Thermometers[2].enabled = false;
            m_WindowBag.GetItem("L5HotThermometer", true);
            UIRoot.Instance.m_LoadingBG.raycastTarget = false;
        });
    }
    public void SetL5Flour()
    {
        // This method and SetL5HotThermometer mirror each other, so the level completes on
        // whichever of the two comes second.
        if (!m_OperationDic.ContainsKey("SetL5HotThermometer")) return;
        Success();
    }

    public void SetL5HotThermometer()
    {
        if (!m_OperationDic.ContainsKey("SetL5Flour")) return;
        Success();
    }

    /// <summary>
    /// This parameterless completion is shared by both orders; besides the base success, it shows
    /// the language entry "405" in the second chat bubble and pops that bubble again.
    /// </summary>
    public void Success()
    {

        base.Success(1, 1, 3f);
        GetAchieve(0);
        SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1); 
        m_LnaguageTexts[1].text = LanguageManager.Instance.GetLanguage("405");
        m_Chats[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
    }

    public void Jump()
    {
        if (m_JumpTweener.IsPlaying())
        {
            m_JumpTweener.PlayForward();
        }
        else m_JumpTweener.Restart(true);
    }
}
