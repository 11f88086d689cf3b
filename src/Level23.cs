/*
 * Drives one level with two reusable looping DOTween sequences: a frog that rings, bobs and shakes
 * every 5 s, and a TV that flickers between images. OpenTV starts the frog loop and later arms the
 * phone. The first PhoneClick plays a chat scene, switches the ring sound, enables the TV triggers
 * and restarts both loops. After that, a second phone tap, a TV tap, the timer running out or
 * SetL23Mail1 rewinds both loops and plays a failure scene, while SetL23Mail2 plays the success
 * scene. m_PhoneName is the shared state that tells the two phone taps apart.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level23 : LevelBase
{
    public Image[] m_TVOpens;
    public Image[] m_RoleAs;
    public Image[] m_TVTriggers;
    public Image m_PhontTrigger;
    public Image m_Dark;

    public RectTransform m_ChatTrans;

    public RectTransform m_FrogTrans;

    /// <summary>
    /// Both sequences are built once, kept alive by SetAutoKill(false) and looped forever, so
    /// Restart and Rewind can replay and stop them any number of times.
    /// </summary>
    Sequence m_FrogTweener;
    Sequence m_TVTweener;

    /// <summary>
    /// The frog loop's callback reads this field at each ring, so changing it in PhoneClick changes
    /// the ring without rebuilding the sequence; PhoneClick also branches on it.
    /// </summary>
    SoundName m_PhoneName = SoundName.effect_phone1;

    public override void OnOpen()
    {
        base.OnOpen();
        // Every step sits at 4 s on the timeline: the ring, a 0.25 s lift of 20 and a 1 s shake,
        // with the drop back at 4.75 s. Each loop therefore lasts 5 s, with 4 s of silence first.
        // The rest height is read here in OnOpen, and the sequence starts paused.
        m_FrogTweener = DOTween.Sequence().
            InsertCallback(4f, () => SoundManager.Instance.PlayEffect(m_PhoneName)).
            Insert(4f, m_FrogTrans.DOAnchorPosY(m_FrogTrans.anchoredPosition.y + 20f, 0.25f)).
            Insert(4f, m_FrogTrans.DOShakeRotation(1f, new Vector3(0, 0, 30), 100, 90, true)).
            Insert(4.75f, m_FrogTrans.DOAnchorPosY(m_FrogTrans.anchoredPosition.y, 0.25f)).
            SetLoops(-1, LoopType.Restart).
            SetAutoKill(false).
            Pause();

        // Each loop is 1.5 s of idle time plus three 0.6 s blocks, 3.3 s in all.
        m_TVTweener = DOTween.Sequence().SetAutoKill(false).Pause().SetLoops(-1, LoopType.Restart).
            AppendInterval(1.5f);

        for (int i = 2; i < 5; i++)
        {
            // The counter is copied because all iterations share i; without the copy, every
            // callback would read its final value, 5, and flash m_TVOpens[5] instead of images 2,
            // 3 and 4.
            var index = i;
            // Each block shows image 1 for 0.15 s, pauses 0.15 s, then shows image index for 0.15
            // s, with 0.15 s gaps between.
            m_TVTweener.
                AppendInterval(0.15f).
                AppendCallback(() =>
                {
                    m_TVOpens[1].enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_xhp);
                }).
                AppendInterval(0.15f).
                AppendCallback(() => m_TVOpens[1].enabled = false).
                AppendInterval(0.15f).
                AppendCallback(() =>
                {
                    m_TVOpens[index].enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_xhp);
                }).
                AppendInterval(0.15f).
                AppendCallback(() => m_TVOpens[index].enabled = false);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        // Brings back the main music, which PhoneClick replaces with bgm_guiyi.
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
    }

    /// <summary>
    /// Running out of time stops both loops and the TV sound, then plays the same TV failure scene
    /// as a wrong tap.
    /// </summary>
    public override void TimeFinish()
    {
        m_WindowGame.MoveLevelPanel(2);
        Failed(0, 0, 3);
        // Rewind returns each loop to its start and pauses it, which stops further ring and
        // flicker callbacks while keeping the sequence ready for a later Restart.
        m_FrogTweener.Rewind(true);
        m_TVTweener.Rewind(true);
        SoundManager.Instance.StopEffectLoop();
        NormalFailed();
    }

    public void OpenTV()
    {
        // Step 4 is set here and step 5 on the first phone tap.
        m_StepNow = 4;
        m_TVOpens[0].enabled = true;
        m_RoleAs[0].gameObject.SetActive(false);
        m_RoleAs[1].gameObject.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);

        // Restart plays the frog loop from the beginning, so the first ring comes 4 s later; the
        // phone accepts taps only after the delayed callback sets raycastTarget.
        m_FrogTweener.Restart(true);
        CoroutineManager.Instance.DelayTime(3, () => m_PhontTrigger.raycastTarget = true);
    }
    public void PhoneClick()
    {
        // The first tap always finds effect_phone1, because the field changes only at the end of
        // this branch's scene; any later tap finds effect_dulululu and takes the failure branch.
        if (m_PhoneName == SoundName.effect_phone1)
        {
            m_StepNow = 5;
            m_FrogTweener.Rewind(true);
            SoundManager.Instance.StopEffectLoop();
            SoundManager.Instance.PlayEffect(SoundName.effect_mmsh);
            // The fade starts from a callback, so its 4 s run alongside the chat instead of
            // delaying it; the chat pops in over 0.25 s, stays 4 s and shrinks in 0.1 s before the
            // figure swaps.
            DOTween.Sequence().AppendCallback(() => m_Dark.DOFade(0.6f, 4)).
             Append(m_ChatTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).
             AppendInterval(4).
             Append(m_ChatTrans.DOScale(Vector3.zero, 0.1f)).
             AppendCallback(() =>
             {
                 SoundManager.Instance.PlayBGM(SoundName.bgm_guiyi);
                 SoundManager.Instance.PlayEffect(SoundName.effect_cry);
                 m_RoleAs[1].gameObject.SetActive(false);
                 m_RoleAs[2].gameObject.SetActive(true);
             }).
             AppendInterval(0.75f).
             AppendCallback(() =>
             {
                 SoundManager.Instance.PlayEffect(SoundName.effect_cry);
                 m_TVOpens[0].enabled = false;
                 m_RoleAs[2].gameObject.SetActive(false);
                 m_RoleAs[3].gameObject.SetActive(true);
                 // From here the ring sound is different, and the next phone tap fails.
                 m_PhoneName = SoundName.effect_dulululu;
                 // Arms every TV trigger, so TVClick can fire from now on.
                 for (int i = 0; i < m_TVTriggers.Length; i++)
                 {
                     m_TVTriggers[i].raycastTarget = true;
                 }
                 m_FrogTweener.Restart(true);
                 m_TVTweener.Restart(true);
                 CoroutineManager.Instance.DelayTime(3, () => m_PhontTrigger.raycastTarget = true);
             });
        }
        else
        {
            // Both loops are rewound before the failure scene, so no ring or flicker callback
            // plays over it.
            Failed(0, 0, 3);
            GetAchieve(1);
            m_FrogTweener.Rewind(true);
            m_TVTweener.Rewind(true);
            SoundManager.Instance.StopEffect();
            NormalFailed();
        }
    }
    public void TVClick()
    {
        // Follows the same failure path as a second phone tap, but without GetAchieve.
        Failed(0, 0, 3);
        m_FrogTweener.Rewind(true);
        m_TVTweener.Rewind(true);
        SoundManager.Instance.StopEffect();
        NormalFailed();
    }
    public void SetL23Mail1()
    {
        Failed(0, 0, 4);
        GetAchieve(2);
        m_FrogTweener.Rewind(true);
        m_TVTweener.Rewind(true);
        // Rewind does not undo enabled flags set by earlier flicker callbacks, so every TV image
        // is turned off before this scene starts from image 1.
        for (int i = 0; i < m_TVOpens.Length; i++)
        {
            m_TVOpens[i].enabled = false;
        }
        SoundManager.Instance.StopEffect();
        SoundManager.Instance.PlayEffect(SoundName.effect_xhp);
        m_TVOpens[1].enabled = true;
        // Image 1 shows for 0.25 s and image 6 for 0.75 s, then 0.25 s steps run through 7, 8, 12,
        // 8, 7, 8, 12, 9 and 10; the last image stays on, 3 s after the tap.
        DOTween.Sequence().AppendInterval(0.25f).
            AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_xiadao);
                m_TVOpens[1].enabled = false;
                m_TVOpens[6].enabled = true;
            }).AppendInterval(0.75f).
            AppendCallback(() =>
            {
                m_TVOpens[6].enabled = false;
                m_TVOpens[7].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_emm);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[7].enabled = false;
                m_TVOpens[8].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hit);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[8].enabled = false;
                m_TVOpens[12].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hit);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[12].enabled = false;
                m_TVOpens[8].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hit);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[8].enabled = false;
                m_TVOpens[7].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hit);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[7].enabled = false;
                m_TVOpens[8].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hit);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[8].enabled = false;
                m_TVOpens[12].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hit);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[12].enabled = false;
                m_RoleAs[3].gameObject.SetActive(false);
                m_TVOpens[9].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_stick);
            }).AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[9].enabled = false;
                m_TVOpens[10].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_stick);
            });
    }
    public void SetL23Mail2()
    {
        // Success is reported at once. The scene then shows image 1 for 0.25 s, image 6 for 0.75
        // s, image 11 for 0.75 s and image 1 for 0.25 s, and ends with m_RoleAs[4] and the main
        // music 2 s after the tap.
        Success(1, 1, 4);
        GetAchieve(0);
        m_FrogTweener.Rewind(true);
        m_TVTweener.Rewind(true);
        // Like the wrong mail, clears the TV image the flicker loop may have left on.
        for (int i = 0; i < m_TVOpens.Length; i++)
        {
            m_TVOpens[i].enabled = false;
        }
        SoundManager.Instance.StopEffect();
        SoundManager.Instance.PlayEffect(SoundName.effect_xhp);
        m_TVOpens[1].enabled = true;
        DOTween.Sequence().
            AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[1].enabled = false;
                m_TVOpens[6].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_emm);
            }).
            AppendInterval(0.75f).
            AppendCallback(() =>
            {
                m_TVOpens[6].enabled = false;
                m_TVOpens[11].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_xiadao);
            }).
             AppendInterval(0.75f).
             AppendCallback(() =>
             {
                 m_TVOpens[11].enabled = false;
                 m_TVOpens[1].enabled = true;
                 SoundManager.Instance.PlayEffect(SoundName.effect_xhp);
             }).
            AppendInterval(0.25f).
            AppendCallback(() =>
            {
                m_TVOpens[1].enabled = false;
                m_RoleAs[3].gameObject.SetActive(false);
                m_RoleAs[4].gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_hu);
                SoundManager.Instance.PlayBGM(SoundName.bgm_main);
            });
    }


    /// <summary>
    /// The shared failure scene for TimeFinish, TVClick and a second phone tap: image 1, then image
    /// 5 after 0.25 s, then after 0.75 s the figure hides for image 9, then after another 0.75 s
    /// image 10, which stays on.
    /// </summary>
    void NormalFailed()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_xhp);
        m_TVOpens[1].enabled = true;
        DOTween.Sequence().AppendInterval(0.25f).
            AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_xiadao);
                m_TVOpens[5].enabled = true;
                m_TVOpens[1].enabled = false;
            }).
            AppendInterval(0.75f).
            AppendCallback(() =>
            {
                m_RoleAs[3].gameObject.SetActive(false);
                m_TVOpens[5].enabled = false;
                m_TVOpens[9].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_stick);
            }).
            AppendInterval(0.75f).
            AppendCallback(() =>
            {
                m_TVOpens[9].enabled = false;
                m_TVOpens[10].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_stick);
            });
    }
}
