/*
 * Scripts one level as a chain of DOTween sequences that swap character images and play sounds.
 * OnOpen runs a timed intro while the loading background holds input, and it ends with m_RoleA[2]
 * shown. Update then hides that figure once m_RoomIndex is no longer 2 and arms m_SitDownTrigger.
 * SetL22Cola1 and SetL22Cola2, in either order, reach GameSuccess once m_OperationDic holds the
 * other's key. GameSuccess reads that trigger flag to choose between the sit-down failure and the
 * success scene. RoleEClick, OpenTV, OpenDrawer0 and SitDownClick are the other taps, and each
 * leads to Failed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level22 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleE;
    public Image m_TVOpen;
    public Image m_SitDownTrigger;
    public Image m_RoleEye;
    public Image[] m_Drawer;
    public GameObject[] m_ColaGos;
    public GameObject m_Fight;

    public RectTransform m_ChatTrans;

    public override void OnOpen()
    {
        base.OnOpen();
        // Raising raycastTarget on the loading background lets it catch pointer input for the
        // whole intro; the last callback lowers it again.
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;
        // effect_sp is started with true and is ended by the StopEffectLoop call in the third
        // callback.
        SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
        SoundManager.Instance.PlayEffect(SoundName.effect_mmsh);
        // The steps run in order: a 0.25 s chat pop-in, a 3 s wait, a 0.25 s slide of m_RoleE[0]
        // to x = 150, 1 s, an image swap, 1 s, then the final swap, so input unlocks about 5.5 s
        // after opening.
        DOTween.Sequence().
            Append(m_ChatTrans.DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack)).
            AppendInterval(3f).
            AppendCallback(() => SoundManager.Instance.PlayEffectDelay(SoundName.effect_fly)).
            Append(m_RoleE[0].rectTransform.DOAnchorPosX(150, 0.25f)).
            AppendCallback(() => SoundManager.Instance.PlayEffect(SoundName.effect_hhh)).
            AppendInterval(1f).
            AppendCallback((() =>
            {
                SoundManager.Instance.StopEffectLoop();
                m_RoleA[0].gameObject.SetActive(false);
                m_RoleA[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_dui);
            })).
            AppendInterval(1f).
            AppendCallback(() =>
            {
                m_RoleA[1].enabled = false;
                m_RoleE[0].enabled = false;
                m_TVOpen.enabled = false;
                m_RoleE[1].gameObject.SetActive(true);
                m_RoleA[2].gameObject.SetActive(true);
                m_ChatTrans.DOScale(Vector2.zero, 0.25f);
                UIRoot.Instance.m_LoadingBG.raycastTarget = false;
            });
    }
    void Update()
    {
        // The raycast flag is set only here in this class and is never cleared, so leaving room 2
        // once after the intro decides GameSuccess's branch.
        if (m_RoleA[2].gameObject.activeInHierarchy && m_RoomIndex != 2)
        {
            m_RoleA[2].gameObject.SetActive(false);
            m_SitDownTrigger.raycastTarget = true;
        }
    }
    public void RoleEClick()
    {
        Failed(0, 0, 2);
        GetAchieve(2);
        SoundManager.Instance.PlayEffect(SoundName.effect_hhh);
        SoundManager.Instance.PlayEffect(SoundName.effect_burn);
    }
    public void OpenTV()
    {
        // Shows the TV image, then runs the drawer failure scene, which turns it off again 1.75 s
        // later (0.75 s + 1 s).
        m_TVOpen.enabled = true;
        OpenDrawer0();

    }
    public void SitDownClick()
    {
        Failed(0, 0, 3);
        GetAchieve(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_ao);
        // After 0.75 s, m_RoleA[2] is swapped for m_RoleA[5]; 1 s later the closing sound plays.
        DOTween.Sequence().AppendInterval(0.75f).AppendCallback((() =>
         {
             m_RoleA[2].gameObject.SetActive(false);
             m_RoleA[5].gameObject.SetActive(true);
             SoundManager.Instance.PlayEffect(SoundName.effect_fly);
         })).AppendInterval(1f).AppendCallback(() => SoundManager.Instance.PlayEffect(SoundName.effect_hhh));
    }
    public void OpenDrawer0()
    {
        Failed(0, 0, 3);
        SoundManager.Instance.PlayEffect(SoundName.effect_emm);
        // At 0.75 s both figures hide and m_Fight shows; 1 s later the fight and the TV image
        // clear, leaving m_RoleA[4] and m_RoleE[1].
        DOTween.Sequence().AppendInterval(0.75f).AppendCallback((() =>
        {
            m_RoleA[2].gameObject.SetActive(false);
            m_RoleE[1].gameObject.SetActive(false);
            m_Fight.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_stick);
        })).AppendInterval(1f).AppendCallback(() =>
        {
            m_TVOpen.enabled = false;
            m_Fight.SetActive(false);
            m_RoleA[4].enabled = true;
            m_RoleE[1].gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_dui);
        });
    }
    public void SetL22Cola1()
    {
        // Returns until m_OperationDic contains the other cola method's name. SetL22Cola2 mirrors
        // this, so GameSuccess runs from whichever of the pair is called second, provided the key
        // is present.
        if (!m_OperationDic.ContainsKey("SetL22Cola2")) return;
        GameSuccess();
    }
    public void SetL22Cola2()
    {
        if (!m_OperationDic.ContainsKey("SetL22Cola1")) return;
        GameSuccess();
    }
    public void GameSuccess()
    {
        m_Drawer[0].color = Color.white;
        m_WindowBag.DeleteItem("L22Cola");
        // A true flag means Update saw m_RoleA[2] outside room 2, so the figure and m_RoleEye are
        // shown again and the level ends through SitDownClick instead of success.
        if (m_SitDownTrigger.raycastTarget)
        {
            m_RoleA[2].gameObject.SetActive(true);
            m_RoleEye.enabled = true;
            SitDownClick();
        }
        else
        {
            m_StepNow = 2;
            Success(1, 1, 6);
            GetAchieve(0);
            // Timeline: at 1 s both figures swap to the drinking frames and the colas hide; at 2 s
            // comes the dizzy frame; after 1 s more the background fades to black over 1 s, the
            // frame swaps to m_RoleA[8], and the background fades back to clear over 1 s.
            DOTween.Sequence().
                AppendInterval(1f).
                AppendCallback(() =>
                {
                    m_RoleA[2].gameObject.SetActive(false);
                    m_RoleE[1].gameObject.SetActive(false);
                    m_RoleA[6].enabled = true;
                    m_RoleE[2].enabled = true;
                    m_ColaGos[0].SetActive(false);
                    m_ColaGos[1].SetActive(false);
                    SoundManager.Instance.PlayEffect(SoundName.effect_cola);
                }).
                AppendInterval(1f).
                AppendCallback(() =>
                {
                    m_RoleA[6].enabled = false;
                    m_RoleA[7].enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);
                }).AppendInterval(1f).
                Append(UIRoot.Instance.m_LoadingBG.DOColor(Color.black, 1f)).
                AppendCallback(() =>
                {
                    m_RoleA[7].enabled = false;
                    m_RoleA[8].enabled = true;
                }).
                Append(UIRoot.Instance.m_LoadingBG.DOColor(Color.clear, 1f)).
                AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_dui);
                    // Leaves the background as transparent white rather than the transparent black
                    // of Color.clear that the fade ended on.
                    UIRoot.Instance.m_LoadingBG.color = new Color(1, 1, 1, 0);
                });
        }
    }
}
