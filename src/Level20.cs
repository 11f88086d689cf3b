/*
 * Runs a level where the player must slip a drug into the teacher's cup while the teacher is
 * looking up. TeacherAction shows exactly one teacher pose and records it in state. Update reads
 * that state each frame to decide whether drugging is caught or completes. Coroutines script the
 * drink, glance and result sequences, and each entry point calls StopAllCoroutines so only one
 * sequence drives the poses at a time. Success comes only through Result2; OpenTV, Update and
 * Result3 each end the level with Failed.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System;
using System.Collections;

public class Level20 : LevelBase
{
    public enum TeacherActions
    {
        Normal,     //0

        Angry,      //1

        Run,        //2

        Sick,       //3

        Refuse,     //4

        WatchDrinkWithDrug,//5

        WatchUp,     //6

        Drink,      //7

        DrinkWithDrug, //8

        DrinkWithDrug2 //9

    }
    /// <summary>
    /// Last action passed to TeacherAction. Update compares it with Normal to detect the teacher
    /// catching the player mid-drugging.
    /// </summary>
    TeacherActions state;


    /// <summary>
    /// Pose images indexed by the TeacherAction switch, so at least ten are needed. The index order
    /// differs from the enum order, e.g. Refuse uses index 1.
    /// </summary>
    public Image[] m_Teacher;

    public Image m_SetL20Drug;
    
    public Image m_Cup;

    public Image m_CupWithDurg;

    public Image m_SetL20DrinkWithDrug;

    public Image m_SetL20CupWithDrug;

    public Image m_TVOpen;

    public GameObject[] m_Role;

    /// <summary>
    /// True from Set20Drug until the drug finishes, the player is caught, or Result3 runs.
    /// </summary>
    private bool isSettingDrug=false;

    /// <summary>
    /// Seconds spent drugging, accumulated in Update and compared with setDrugLasting.
    /// </summary>
    private float timer;

    public float setDrugLasting = 0.75f;

    public RectTransform[] m_Chats;

    /// <summary>
    /// Random.Range bounds in seconds for how long the teacher stays Normal before glancing up.
    /// </summary>
    public float minChance = 1f ;
    public float maxChance = 3f;

    /// <summary>
    /// Bounds for how long each WatchUp glance lasts before the teacher returns to Normal.
    /// </summary>
    public float minNormal = 1f;
    public float maxNormal = 3f;

    private void Start()
    {
        m_SetL20DrinkWithDrug.enabled = false;
        m_SetL20CupWithDrug.enabled = false;
        m_CupWithDurg.enabled = false;
        m_Role[0].SetActive(true);
        m_Role[1].SetActive(false);
        m_Role[2].SetActive(false);
        // Starts in Normal, so calling Set20Drug before any glance fails on the next Update.
        TeacherAction(TeacherActions.Normal);
    }

    public void OpenTV()
    {
        // Stops the look-up loop so it cannot replace the angry teacher.
        StopAllCoroutines();

        m_Role[0].SetActive(false);
        m_Role[1].SetActive(true);
        m_Role[2].SetActive(false);

        m_TVOpen.enabled = true;

        TeacherAction(TeacherActions.Angry);

        Failed(0,0,2.0f);

        GetAchieve(2);

        SoundManager.Instance.PlayEffect(SoundName.effect_emm, 1);
    }

    public void TeacherAction(TeacherActions action)
     {
        // Hides every pose first so only the one chosen below stays visible.
        for (int i = 0; i < m_Teacher.Length; i++)
        {
            m_Teacher[i].enabled = false;
        }

        switch (action)
        {
            case TeacherActions.Normal:
                m_Teacher[0].enabled = true;
                break;
            case TeacherActions.Refuse:
                m_Teacher[1].enabled = true;
                break;
            case TeacherActions.WatchUp:
                m_Teacher[2].enabled = true;
                break;
            case TeacherActions.Sick:
                m_Teacher[3].enabled = true;
                break;
            case TeacherActions.Angry:
                m_Teacher[4].enabled = true;
                m_Role[0].SetActive(false);
                m_Role[1].SetActive(true);
                m_Role[2].SetActive(false);
                m_CupWithDurg.enabled = true;
                break;
            case TeacherActions.Run:
                m_Teacher[5].enabled = true;
                // Slides the running pose to x = 800 over 2 seconds; the final argument turns off
                // snapping.
                m_Teacher[5].rectTransform.DOAnchorPosX(800, 2,false);
                break;
            case TeacherActions.Drink:
                m_Teacher[6].enabled = true;
                break;
            case TeacherActions.DrinkWithDrug:
                m_Teacher[7].enabled = true;
                break;
            case TeacherActions.WatchDrinkWithDrug:
                m_Teacher[8].enabled = true;
                break;
            case TeacherActions.DrinkWithDrug2:
                m_Teacher[9].enabled = true;
                break;
        }

        // Written after the switch. For an enum value with no case, every pose stays hidden but
        // the state still changes.
        state = action;
    }

    public void SetL20Drink()
    {
        TeacherAction(TeacherActions.Refuse);

        StopAllCoroutines();

        StartCoroutine(Result1());
    }

    private IEnumerator Result1()
    {
        yield return new WaitForSeconds(1.0f);

        // The bubble pops in over 0.25s with a sound at time 0 and shrinks at time 2 (3 - 1) over
        // 0.1s. It runs independently of this coroutine's waits.
        DOTween.Sequence().Insert(0, m_Chats[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).InsertCallback(0, new TweenCallback(()=> {
            SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1);
        })).Insert(3-1, m_Chats[0].DOScale(Vector3.zero, 0.1f));

        TeacherAction(TeacherActions.Normal);

        yield return new WaitForSeconds(1.0f);

        TeacherAction(TeacherActions.Drink);

        yield return new WaitForSeconds(1.0f);

        TeacherAction(TeacherActions.Normal);

        m_Cup.enabled = true;

        // Chance is started from inside this coroutine, so a later StopAllCoroutines stops both.
        StartCoroutine(Chance());
    }

    private IEnumerator Chance()
    {
        // Makes the drug image clickable only once the glance loop begins.
        m_SetL20Drug.raycastTarget = true;
        float t = 0;

        while (true)
        {
            // With the default 1–3 range, the teacher stays Normal for 1 to 3 seconds before
            // looking up.
            t = UnityEngine.Random.Range(minChance, maxChance);
            yield return new WaitForSeconds(t);


            TeacherAction(TeacherActions.WatchUp);


            t = UnityEngine.Random.Range(minNormal, maxNormal);
            yield return new WaitForSeconds(t);


            TeacherAction(TeacherActions.Normal);

        }
    }



    public void Set20Drug()
    {
        isSettingDrug = true;

        // Hides the plain cup while the drugging pose (m_Role[2]) is shown; Update restores the
        // scene when the timer completes.
        m_Cup.enabled = false;

        m_Role[0].SetActive(false);
        m_Role[1].SetActive(false);
        m_Role[2].SetActive(true);
    }

    private void Update()
    {
        // This check runs before the timer below. If the teacher is Normal, failure wins even in
        // the frame the timer would have finished.
        if(state == TeacherActions.Normal && isSettingDrug)
        {
            // failed
            StopAllCoroutines();

            isSettingDrug = false;


            m_Role[0].SetActive(false);
            m_Role[1].SetActive(true);
            m_Role[2].SetActive(false);

            TeacherAction(TeacherActions.Angry);
            Failed(0, 0,2.0f);

            SoundManager.Instance.PlayEffect(SoundName.effect_emm, 1);
        }

        if (isSettingDrug)
        {
            timer += Time.deltaTime;

            // With setDrugLasting 0.75, drugging that starts with at least 0.75s of a WatchUp
            // glance left completes before the next Normal.
            if (timer >= setDrugLasting)
            {
                timer = 0;

                isSettingDrug = false;
                m_CupWithDurg.enabled = true;
                m_SetL20CupWithDrug.enabled = true;

                // m_Role[1] is the caught role, so the default role comes back only if the player
                // was not caught.
                if (!m_Role[1].activeSelf)
                {
                    m_Role[0].SetActive(true);
                    m_Role[1].SetActive(false);
                    m_Role[2].SetActive(false);
                }
            }
        }

        // Polled each frame until the bag holds the item. After that, the enabled check
        // short-circuits the HasItem call.
        if (!m_SetL20DrinkWithDrug.enabled && m_WindowBag.HasItem("L20DrinkWithDrug"))
        {
            m_SetL20DrinkWithDrug.enabled = true;
        }
    }

    public void SetL20DrinkWithDrug()
    {
        TeacherAction(TeacherActions.WatchDrinkWithDrug);

        // Stops the glance loop so it cannot replace the WatchDrinkWithDrug pose. Because state is
        // no longer Normal, Update cannot fail this attempt.
        StopAllCoroutines();

        StartCoroutine(Result3(1.0f));
    }

    private IEnumerator Result3(float t)
    {
        yield return new WaitForSeconds(t);

        // Clears drugging so the Update timer cannot later re-enable the drugged-cup images over
        // the caught scene.
        isSettingDrug = false;
        m_CupWithDurg.enabled = true;
        m_Role[0].SetActive(false);
        m_Role[1].SetActive(true);
        m_Role[2].SetActive(false);
        TeacherAction(TeacherActions.Angry);
        GetAchieve(1);
        DOTween.Sequence().Insert(0, m_Chats[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack)).InsertCallback(0, new TweenCallback(() => {
            SoundManager.Instance.PlayEffect(SoundName.effect_mmsh, 1);
        })).Insert(3 - 1, m_Chats[1].DOScale(Vector3.zero, 0.1f));
        Failed(0, 0, 2.0f);
        SoundManager.Instance.PlayEffect(SoundName.effect_emm, 1);
    }

    public void SetL20CupWithDrug()
    {
        // Stops the glance loop so the teacher cannot switch back to Normal and trigger the Update
        // failure during the drinking sequence.
        StopAllCoroutines();
        StartCoroutine(Result2());
    }

    private IEnumerator Result2()
    {
        TeacherAction(TeacherActions.DrinkWithDrug);

        yield return new WaitForSeconds(1);

        TeacherAction(TeacherActions.DrinkWithDrug2);

        SoundManager.Instance.PlayEffect(SoundName.effect_cola, 1);

        yield return new WaitForSeconds(1);

        TeacherAction(TeacherActions.Sick);

        SoundManager.Instance.PlayEffect(SoundName.effect_dzt,1);

        yield return new WaitForSeconds(1);

        TeacherAction(TeacherActions.Run);

        // Success is called as the run tween starts, 3 seconds after the click.
        Success(1, 1, 2.0f);

        GetAchieve(0);
        SoundManager.Instance.PlayEffect(SoundName.effect_fly, 1);
    }
}
