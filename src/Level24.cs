/*
 * Drives the puzzle for this level: Stone opens the scene, SunClick and MoonClick swap day and
 * night, and SetL24Magnify judges each use of the magnifier against that state. Shared state ties
 * these together: m_SunMoon raycast flags tell which phase is showing, m_LightDark alpha values
 * record which phase the magnifier has already been used in, and two counters limit how far things
 * can go. Finishing both light halves leads into FinalSuccess. Fire, using the magnifier twice in
 * one phase, or a fourth sun or moon click lead to one of the failure endings, each built as a
 * DOTween sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Coffee.UIExtensions;

/// <summary>
/// Level24.cs
/// Date 2022/09/23 20:09:46
/// 逃出生天
/// </summary>

public class Level24 : LevelBase
{
    public Image[] m_RoleA;
    /// <summary>
    /// Index 0 is faded in by a magnifier use while the sun shows and index 1 while the moon shows;
    /// an alpha of exactly 1 marks that half as done.
    /// </summary>
    public Image[] m_LightDark;
    public Image[] m_SunMoon;
    public Image[] m_Triggers;
    public Image m_DarkMask;

    public GameObject[] m_Magnify;

    public GameObject m_JY;

    public RectTransform m_FireTrans;
    public RectTransform m_TaiChi;

    public Text m_Text;


    /// <summary>
    /// Counts sun and moon clicks together and is never reset here; YearPass fails the level once
    /// it reaches 4.
    /// </summary>
    private int m_SunMonnClickCount;
    /// <summary>
    /// Counts magnifier uses that do not hit the wood branch: on the first use the magnifier goes
    /// back to the bag, and the second use decides success or failure.
    /// </summary>
    private int m_MagnifyCount;

    /// <summary>
    /// 点击隔离板
    /// </summary>
    public void Stone()
    {
        m_StepNow = 1;
        SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1);
        // The mail item is removed from the bag as the scene opens, and the trigger images below
        // only start taking clicks from this point.
        m_WindowBag.DeleteItem("L24Mail");
        m_RoleA[0].gameObject.SetActive(true);
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = true;
        }

        // After 1 s m_RoleA[1] moves to y -42 over 1 s, is mirrored horizontally with an x scale
        // of -1, and is hidden 1 s later, about 3 s in all.
        DOTween.Sequence().AppendInterval(1.0f).Append(m_RoleA[1].rectTransform.DOAnchorPosY(-42, 1.0f)).AppendCallback(() =>
        {
            m_RoleA[1].rectTransform.localScale = new Vector2(-1, 1);
        }).AppendInterval(1.0f).AppendCallback(() =>
        {
            m_RoleA[1].enabled = false;
        });
    }

    /// <summary>
    /// 设置放大镜
    /// </summary>
    public void SetL24Magnify()
    {
        // If the SetL24Wood operation has been recorded, any magnifier use burns: the fire pops
        // in, shakes through 20 loops of 0.1 s, the role changes state, and the fire shrinks away.
        if (m_OperationDic.ContainsKey("SetL24Wood"))
        {
            // Failed is called at once, before the fire animation, which is only queued.
            Failed(0, 0, 5);
            m_Magnify[2].SetActive(true);
            DOTween.Sequence().AppendInterval(1.0f).AppendCallback(() => 
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_burn, 1);
            })
                .Append(m_FireTrans.DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack))
                .Append(m_FireTrans.DOShakeScale(0.1f, 0.1f, 10, 90).SetLoops(20)).AppendCallback(() =>
            {
                m_RoleA[0].gameObject.SetActive(false);
                m_RoleA[3].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1);
            })
            .Append(m_FireTrans.DOScale(Vector2.zero, 0.25f));
        }
        else
        {
            m_MagnifyCount++;
            Sequence sequence = DOTween.Sequence().AppendInterval(0.75f);
            // m_SunMoon[0] takes raycasts while the sun is showing, at the start and after
            // MoonClick, so this branch is the daytime use.
            if (m_SunMoon[0].raycastTarget)
            {
                sequence.AppendCallback(() => 
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_mofa, 1);
                });
                sequence.Append(m_LightDark[0].DOFade(1, 0.75f));
                m_Magnify[0].SetActive(true);
                // With a count of 1, this is the first use, so only this phase's half is lit and
                // the magnifier item is handed back for a second use.
                if (m_MagnifyCount == 1)
                {
                    m_StepNow = 3;
                    sequence.AppendCallback(() =>
                    {
                        m_WindowBag.GetItem("L24Magnify", true);
                        m_Magnify[0].SetActive(false);
                    });
                }
                else if (m_LightDark[1].color.a == 1)
                {
                    m_StepNow = 3;
                    FinalSuccess(sequence);
                }
                else
                {
                    Failed(0, 0, 3);
                    sequence.AppendCallback(() =>
                    {
                        m_Magnify[0].SetActive(false);
                        m_RoleA[0].gameObject.SetActive(false);
                        m_RoleA[3].enabled = true;
                        SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1);
                    });
                }
            }
            else
            {
                // Night branch mirrors the day branch, with the m_LightDark and m_Magnify indices
                // swapped and m_StepNow set to 5.
                sequence.AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_mofa, 1);
                });
                sequence.Append(m_LightDark[1].DOFade(1, 0.75f));
                m_Magnify[1].SetActive(true);
                if (m_MagnifyCount == 1)
                {
                    m_StepNow = 5;
                    sequence.AppendCallback(() =>
                    {
                        m_WindowBag.GetItem("L24Magnify", true);
                        m_Magnify[1].SetActive(false);
                    });
                }
                else if (m_LightDark[0].color.a == 1)
                {
                    m_StepNow = 5;
                    FinalSuccess(sequence);
                }
                else
                {
                    Failed(0, 0, 3);
                    // Unlike the day failure, this path also grants achievement 2 and adds a
                    // broken-effect stage with m_RoleA[2].
                    GetAchieve(2);
                    sequence.AppendCallback(() =>
                    {
                        m_Magnify[1].SetActive(false);
                        m_RoleA[0].gameObject.SetActive(false);
                        m_RoleA[3].enabled = true;
                        SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1);
                    }).AppendInterval(0.5f).AppendCallback(() =>
                    {
                        m_RoleA[3].enabled = false;
                        m_RoleA[2].gameObject.SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_broken, 1);
                        SoundManager.Instance.PlayEffect(SoundName.effect_xx, 1);
                    });
                }
            }
        }
    }
    /// <summary>
    /// 成功
    /// </summary>
    /// <param name="tweener"></param>
    public void FinalSuccess(Sequence tweener)
    {
        // Success and GetAchieve run as soon as FinalSuccess is called; the visuals below only
        // play once the passed sequence reaches them, after the light fade.
        Success(1, 1, 6);
        GetAchieve(0);
        tweener.AppendCallback(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);
        });

        // Four restart loops of a full 360 degree turn at 0.25 s each make the tai chi spin for 1
        // s.
        tweener.Append(m_TaiChi.DORotate(new Vector3(0, 0, -360), 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(4, LoopType.Restart)).AppendCallback(() =>
        {
            m_Magnify[0].SetActive(false);
            m_Magnify[1].SetActive(false);
            m_RoleA[0].gameObject.SetActive(false);
            m_RoleA[3].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1);
        }).AppendInterval(0.75f).AppendCallback(() =>
        {
            m_RoleA[3].enabled = false;
            m_RoleA[4].gameObject.SetActive(true);
            m_RoleA[5].gameObject.SetActive(true);
            m_JY.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_broken, 1);
            SoundManager.Instance.PlayEffect(SoundName.effect_boom, 1);
            SoundManager.Instance.PlayEffect(SoundName.effect_wohe, 1);
            SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1);
            SoundManager.Instance.PlayEffect(SoundName.effect_camera, true);
        });
    }

    /// <summary>
    /// 日出日落
    /// </summary>
    public void SunClick()
    {
        // Input is blocked through the loading background while the 1 s crossfade runs. It is
        // unblocked in OnComplete unless YearPass ends the level, and then it stays blocked.
        m_StepNow = 4;
        SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;
        m_SunMonnClickCount++;

        m_SunMoon[0].DOFade(0, 1);
        m_SunMoon[1].DOFade(1, 1);
        // Day to night darkens the mask to alpha 0.4; MoonClick returns it to 0.
        m_DarkMask.DOFade(0.4f, 1).OnComplete(() =>
        {
            if (YearPass())
            {
                return;
            }
            UIRoot.Instance.m_LoadingBG.raycastTarget = false;
            // Only after the fade are the flags swapped, so only the moon can be clicked next, and
            // SetL24Magnify now takes its night branch.
            m_SunMoon[0].raycastTarget = false;
            m_SunMoon[1].raycastTarget = true;
        });
    }
    public void MoonClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1);
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;
        m_SunMonnClickCount++;
        m_SunMoon[1].DOFade(0, 1);
        m_SunMoon[0].DOFade(1, 1);
        // The counter is shared with SunClick, so the fourth click of either kind triggers
        // YearPass.
        m_DarkMask.DOFade(0, 1).OnComplete(() =>
        {
            if (YearPass())
            {
                return;
            }
            UIRoot.Instance.m_LoadingBG.raycastTarget = false;
            m_SunMoon[1].raycastTarget = false;
            m_SunMoon[0].raycastTarget = true;
        });
    }
    /// <summary>
    /// 过了一年
    /// </summary>
    public bool YearPass()
    {
        // Example: sun, moon, sun gives 3 and returns false; the following moon click makes it 4,
        // and the year-passing ending runs.
        if (m_SunMonnClickCount < 4)
        {
            return false;
        }
        Failed(0, 0, 6);
        GetAchieve(1);
        // The screen goes black over 1 s. Then the top bar and bag are moved 2000 units off
        // screen, the dark mask is made black and the loading background is cleared. The text
        // fades in and out, the mask fades away, and m_RoleA[4] appears.
        DOTween.Sequence().Append(UIRoot.Instance.m_LoadingBG.DOColor(Color.black, 1)).AppendCallback(() =>
        {
            m_WindowGame.m_UITopTrans.anchoredPosition = new Vector2(m_WindowGame.m_UITopTrans.anchoredPosition.x, 2000);
            m_WindowBag.m_FullScreenSizeTrans[0].anchoredPosition = new Vector2(m_WindowBag.m_FullScreenSizeTrans[0].anchoredPosition.x, -2000);
            m_DarkMask.color = Color.black;
            UIRoot.Instance.m_LoadingBG.color = new Color(1, 1, 1, 0);
        }).Append(m_Text.DOColor(Color.white, 1)).AppendInterval(0.75f).AppendCallback(() =>
        {
            m_Text.DOColor(Color.clear, 1);
            m_RoleA[0].gameObject.SetActive(false);
            m_RoleA[3].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1);
        }).Append(m_DarkMask.DOFade(0, 1)).AppendInterval(0.75f).AppendCallback(() =>
        {
            m_RoleA[3].enabled = false;
            m_RoleA[4].gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_broken, 1);
        });
        return true;
    }
}
