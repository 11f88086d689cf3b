/*
 * Stages the level's outcomes with DOTween sequences and sound effects by switching which images
 * are enabled, moving and fading them, and tinting the door white to show it open. Init starts the
 * scene. Failure comes from TimeFinish, DoorClick or SetL19Axe. SetL19Ball reveals three clickable
 * images, and L19BallClick swaps the pieces in m_FuLiSha. SetL19Dryer plays a shared opening and
 * then picks its ending from whether an "L19BallClick" entry is already in m_OperationDic, so the
 * order in which the player triggers these actions decides success.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第19关
/// </summary>
public class Level19 : LevelBase {
    /// <summary>
    /// Setting its color to white is how the open door is revealed, both in TimeFinish and in
    /// SetL19Dryer.
    /// </summary>
    public Image m_DoorOpen;
    public Image[] m_RoleAs;
    public Image m_BeiJiTa;
    public Image[] m_FuLiSha;
    public Image[] m_Achelous;
    public GameObject m_Dream;

    public GameObject m_Bammm;

    /// <summary>
    /// Plays the boom at once, then 1.5 s later hides RoleAs[0] and shows RoleAs[1], the pose that
    /// SetL19Dryer later hides.
    /// </summary>
    public override void Init() {
        base.Init();
        SoundManager.Instance.PlayEffect(SoundName.effect_boom);
        DOTween.Sequence().InsertCallback(1.5f, () => {
            m_RoleAs[0].gameObject.SetActive(false);
            m_RoleAs[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_dui);
        });
    }

    /// <summary>
    /// Failure is reported at once with a 2 s delay while the door plays out: the panel moves, the
    /// door turns white at 0.25 s and RoleAs[2] appears at 0.75 s.
    /// </summary>
    public override void TimeFinish() {
        Failed(delayTime: 2);
        m_WindowGame.MoveLevelPanel(1);
        DOTween.Sequence().AppendInterval(0.25f).AppendCallback(() => {
                m_DoorOpen.color = Color.white;
                SoundManager.Instance.PlayEffect(SoundName.effect_gm);
            }).AppendInterval(0.5f)
            .AppendCallback(() => {
                m_RoleAs[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            });
    }

    //开门点击
    public void DoorClick() {
        // Same failure as TimeFinish but without moving the panel, so RoleAs[2] shows 0.5 s after
        // the click.
        Failed(delayTime: 2);
        SoundManager.Instance.PlayEffect(SoundName.effect_gm);
        DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => {
            m_RoleAs[2].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_dui);
        });
    }

    public void SetL19Ball() {
        // All three fades share a 1 s delay and a 0.5 s duration, so the images reach full opacity
        // together at 1.5 s.
        m_Achelous[0].DOFade(1, 0.5f).SetDelay(1);
        m_Achelous[1].DOFade(1, 0.5f).SetDelay(1);
        m_Achelous[2].DOFade(1, 0.5f).SetDelay(1).OnComplete(() => {
            // Raycasts are enabled only when the last fade completes, so clicks pass through the
            // images until they are fully shown.
            m_Achelous[0].raycastTarget =
                m_Achelous[1].raycastTarget = m_Achelous[2].raycastTarget = true;
        });
        SoundManager.Instance.PlayEffectDelay(SoundName.effect_light, 1f);
    }

    public void L19BallClick() {
        // Once the 1.5 s slide ends, the moving image and m_BeiJiTa are hidden and m_FuLiSha[1]
        // takes their place.
        m_FuLiSha[0].rectTransform.DOAnchorPos(new Vector2(-586, 40), 1.5f).OnComplete(() => {
            m_FuLiSha[0].enabled = m_BeiJiTa.enabled = false;
            m_FuLiSha[1].enabled = true;
        });
        // The boom delay equals the slide duration, so it sounds on arrival, while the fly sound
        // starts 0.5 s into the move.
        SoundManager.Instance.PlayEffectDelay(SoundName.effect_boom, 1.5f);
        SoundManager.Instance.PlayEffectDelay(SoundName.effect_fly, 0.5f);
    }

    public void SetL19Axe() {
        // Failure with achievement 1; RoleAs[4] appears 0.75 s after the emm sound.
        Failed(delayTime: 2);
        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_emm);
        DOTween.Sequence().AppendInterval(0.75f).AppendCallback(() => {
            m_RoleAs[4].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_dui);
        });
    }

    public void SetL19Dryer() {
        m_Dream.SetActive(false);
        SoundManager.Instance.PlayEffect(SoundName.effect_fan);
        SoundManager.Instance.PlayEffect(SoundName.effect_cjsyr);
        // Shared opening timeline: pose swap at 2 s, panel move and slide at 2.75 s, door opens at
        // 3.25 s, then a 0.5 s pause to 3.75 s. Both branches below append to this same sequence
        // before it starts playing.
        Sequence sequence = DOTween.Sequence().AppendInterval(2f).AppendCallback(() => {
            m_RoleAs[1].gameObject.SetActive(false);
            m_RoleAs[3].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_ql, true);
        }).AppendInterval(0.75f).AppendCallback(() => {
            m_WindowGame.MoveLevelPanel(1);
            m_RoleAs[3].rectTransform.DOAnchorPos(new Vector2(-107, -120), 0.25f);
        }).AppendInterval(0.5f).AppendCallback(() => {
            m_DoorOpen.color = Color.white;
            SoundManager.Instance.PlayEffect(SoundName.effect_gm);
        }).AppendInterval(0.5f);
        // An earlier L19BallClick decides success; without it the level fails. Both results use a
        // 6 s delay, which covers the appended animation.
        if (m_OperationDic.ContainsKey("L19BallClick")) {
            Success(1, delayTime: 6);
            GetAchieve(0);
            // At 3.75 s m_FuLiSha[1] becomes m_FuLiSha[2]; at 4.5 s m_FuLiSha[0] returns and flies
            // off to (2500, 553) over 3 s.
            sequence.AppendCallback(() => {
                m_FuLiSha[1].enabled = false;
                m_FuLiSha[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            }).AppendInterval(0.75f).AppendCallback(() => {
                m_FuLiSha[2].enabled = false;
                m_FuLiSha[0].enabled = true;
                m_FuLiSha[0].rectTransform.DOAnchorPos(new Vector2(2500f, 553), 3);
                SoundManager.Instance.PlayEffect(SoundName.effect_fly);
            });
        } else {
            Failed(delayTime: 6);
            GetAchieve(2);
            sequence.AppendCallback(() => {
                // The tilt is started from a callback, so it runs alongside the appended slide to
                // x = -330 instead of before it.
                m_BeiJiTa.rectTransform.DORotate(new Vector3(0, 0, -10), 0.25f).SetLoops(2, LoopType.Yoyo);
            }).Append(m_BeiJiTa.rectTransform.DOAnchorPosX(-330, 0.5f)).AppendInterval(0.25f).AppendCallback(() => {
                // Stops the effect_ql loop started at 2 s and restores the RoleAs[2] pose.
                SoundManager.Instance.StopEffectLoop();
                m_RoleAs[3].enabled = false;
                m_RoleAs[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            });
        }
    }
}
