/*
 * Handles this level's player actions by recoloring and toggling images, running DOTween
 * animations and playing sounds. Outcomes depend on keys in m_OperationDic. SetL3Socket does
 * nothing unless "OpenL3Switch" is present. OpenL3Switch takes a failure path unless "SetL3Gloves"
 * is present, and succeeds only when "SetL3Socket" is also there. Init builds the jump tween that
 * SwitchClick reuses, so Init must run before any switch click.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level3 : LevelBase
{
    public Image[] m_Roles;
    public Image[] m_TV;
    public Image[] m_Switchs;
    public Image m_TVOpen;

    public Image m_Lighting;
    public RectTransform m_Bammm;

    /// <summary>
    /// Hops m_Roles[4] up and back, and shows that image only while the hop plays.
    /// </summary>
    Tweener m_JumpTweener;
    public override void Init()
    {
        base.Init();
        // Two yoyo loops of 0.25s each give a 0.5s up-and-down hop. SetAutoKill(false) keeps the
        // tween alive after it completes so it can be replayed, and Pause stops it from starting
        // when it is created.
        m_JumpTweener = m_Roles[4].rectTransform.DOAnchorPosY(180, 0.25f).SetLoops(2, LoopType.Yoyo).OnPlay(() => { m_Roles[4].enabled = true; }).OnComplete(() => { m_Roles[4].enabled = false; }).SetAutoKill(false).Pause();
    }

    public void SetL3GameConsole()
    {
        // Input is blocked through the loading background's raycast for the full 1s delay, and the
        // callback releases it.
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_sm, 1);
        CoroutineManager.Instance.DelayTime(1f, () => {
            UIRoot.Instance.m_LoadingBG.raycastTarget = false;
            // The chained assignment clears both the TV-open overlay and m_Roles[1] at once.
            m_TVOpen.color = m_Roles[1].color = Color.clear;
            m_Lighting.color = Color.white;
            SoundManager.Instance.PlayEffect(SoundName.effect_dianliu, 1);
        });
    }

    public void SocketClick()
    {
        Failed(0, 0, 2);
        GetAchieve(2);
        m_Roles[2].color = Color.white;
        SoundManager.Instance.PlayEffect(SoundName.effect_dianliu, 1);
    }

    public void SetL3Socket()
    {
        // Depends on call order: until the dictionary holds "OpenL3Switch", this returns with no
        // feedback.
        if (!m_OperationDic.ContainsKey("OpenL3Switch")) return;
        Success(1, 1, 2f);
        GetAchieve(0);
        m_TVOpen.color = m_Roles[1].color = Color.white;
        SoundManager.Instance.PlayEffect(SoundName.effect_sm, 1);
    }

    public void SwitchClick()
    {
        // If a hop is already running, it keeps playing forward instead of snapping back;
        // otherwise it replays from the start.
        if (m_JumpTweener.IsPlaying())
        {
            m_JumpTweener.PlayForward();
        }
        else m_JumpTweener.Restart(true);
    }

    public void OpenL3Switch()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_up, 1);
        // Failure timeline: the role rises (0–1s), the switch flips (1s), the panel moves (1.5s),
        // the boom pops in (2s) and shakes, the TV images swap (2.5s), the boom shrinks (3.15s),
        // and m_Roles[3] appears (3.3s).
        if (!m_OperationDic.ContainsKey("SetL3Gloves"))
        {
            Failed(0, 0, 4);
            GetAchieve(1);
            m_Roles[5].enabled = true;
            DOTween.Sequence().Insert(0, m_Roles[5].rectTransform.DOAnchorPosY(90, 1f)).InsertCallback(1f, () =>
            {
                // m_Roles[4] serves as the holder of the sprite shown after the flip;
                // SetNativeSize resizes the image to fit it.
                m_Roles[5].sprite = m_Roles[4].sprite;
                m_Roles[5].SetNativeSize();
                m_Switchs[0].color = Color.clear;
                m_Switchs[1].color = Color.white;
                SoundManager.Instance.PlayEffect(SoundName.effect_switch, 1);
            }).InsertCallback(1.5f, () => { m_WindowGame.MoveLevelPanel(2); }).InsertCallback(2f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_boom,1);
            }).Insert(2f, m_Bammm.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack)).Insert(2.15f, m_Bammm.DOShakeRotation(1f, new Vector3(0, 0, 5))).InsertCallback(2.5f, () => { m_TV[0].enabled = false; m_TV[1].enabled = true; }).
Insert(3.15f, m_Bammm.DOScale(Vector3.zero, 0.15f)).InsertCallback(3.3f, () =>{ SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);m_Roles[3].enabled = true;});
        }
        else
        {
            m_Roles[5].enabled = true;
            // Success-side animation: the same rise and switch flip, after which the role is
            // hidden again at 1.5s.
            Sequence sequence = DOTween.Sequence().Insert(0, m_Roles[5].rectTransform.DOAnchorPosY(90, 1f)).InsertCallback(1f, () =>
            {
                m_Roles[5].sprite = m_Roles[4].sprite;
                m_Roles[5].SetNativeSize();
                m_Switchs[0].color = Color.clear;
                m_Switchs[1].color = Color.white;
                SoundManager.Instance.PlayEffect(SoundName.effect_switch, 1);
            }).InsertCallback(1.5f, () => { m_Roles[5].enabled = false; });
            // The switch completes the level only if the socket step was recorded first; its panel
            // move and TV reveal share the 1.5s slot with the hide callback.
            if (m_OperationDic.ContainsKey("SetL3Socket"))
            {
                Success(1, 1, 3);
                GetAchieve(0);
                sequence.InsertCallback(1.5f, () => { m_WindowGame.MoveLevelPanel(2); m_TVOpen.color = m_Roles[1].color = Color.white;
                    SoundManager.Instance.PlayEffect(SoundName.effect_sm, 1);
                });
            }
        }
    }
}
