/*
 * Handles a level where OpenTV succeeds only once both "SetL7Socket" and "SetL7TVLines" are in
 * m_OperationDic, and otherwise does nothing. Both knife actions take failure paths. They swap
 * role sprites in delayed sequence callbacks and use other m_Roles slots as holders for the
 * replacement sprites. SetTurnDraw flips a drawing to reveal hidden images.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level7 : LevelBase
{
    public Image[] m_Roles;
    public Image[] m_Socket;
    public Image[] m_Draw;
    public Image[] m_key;
    public GameObject[] m_Ro;
    public GameObject[] m_Dogs;
    public void OpenTV()
    {
        // Both steps are required in any order; if either is missing the call gives no feedback.
        if (m_OperationDic.ContainsKey("SetL7Socket")&& m_OperationDic.ContainsKey("SetL7TVLines"))
        {
            Success(1, 1, 3);
            GetAchieve(0);
            // Removes the remote from the bag once the TV has been used.
            m_WindowBag.DeleteItem("L7TVRemote");
            m_Ro[0].SetActive(false);
            m_Ro[1].SetActive(true);
            m_Ro[2].SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_sp, true);
        }
    }

    public void SetTurnDraw()
    {
        // Squashes the drawing's X scale to 0 and back (0.1s each way). The hidden images are
        // enabled at 0.1s, while the drawing is edge-on, so they appear during the flip.
        DOTween.Sequence().Insert(0, m_Draw[0].rectTransform.DOScaleX(0, 0.1f).SetLoops(2, LoopType.Yoyo)).InsertCallback(0.1f,()=> { m_Draw[1].enabled = m_Draw[3].enabled= m_Draw[2].enabled = true;});
    }

    public void SetL7Knife()
    {
        Failed(0, 0, 3); 
        GetAchieve(1); 
        m_Ro[0].SetActive(false);
        SoundManager.Instance.PlayEffect(SoundName.effect_hmsh, 1);
        DOTween.Sequence().InsertCallback(1f, () => {
            // m_Roles[5], and later m_Roles[1], act only as sources of replacement sprites for
            // m_Roles[3].
            m_Roles[3].sprite = m_Roles[5].sprite;
            m_Roles[3].rectTransform.DOShakeScale(0.5f,0.2f);
            SoundManager.Instance.PlayEffect(SoundName.effect_dui, 1);
        }).InsertCallback(2f, () =>
        {
            // A fixed size is set here instead of SetNativeSize, so the second sprite is drawn at
            // 142 × 335.
            m_Roles[3].rectTransform.sizeDelta = new Vector2(142, 335);
            m_Roles[3].sprite = m_Roles[1].sprite;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry, 1);
        }); 
    }
    public void SetL7Knife2()
    {
        Failed(0, 0, 3);
        GetAchieve(2);
        SoundManager.Instance.PlayEffect(SoundName.effect_hmsh, 1);
        DOTween.Sequence().InsertCallback(1f, () => {
            m_Roles[0].sprite = m_Roles[2].sprite;
            m_Roles[0].SetNativeSize();
            m_Roles[0].rectTransform.DOShakeScale(1,0.2f);
            m_Dogs[0].SetActive(false);
            SoundManager.Instance.PlayEffect(SoundName.effect_wang1, 1);
        });
    }

    public void SetL7DogFood()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_wang2, 1);
    }
}
