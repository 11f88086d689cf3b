/*
 * Handles one level's clickable outcomes: a sign flip, two failure routes that each grant an
 * achievement, and a coin count that wins the level on the third coin and plays an exit animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level9 : LevelBase
{
    public Text m_CoinText;
    public Image[] m_RoleA;
    public Image[] m_Pigs;
    public Image[] m_DoorSigns;
    public RectTransform m_DreamTrans;

    private int coinCont = 0;

    public void SignClick()
    {
        // Two yoyo loops squash the sign to zero width and back in 0.2s. The other two signs
        // appear at 0.1s, while it is edge-on.
        DOTween.Sequence().Insert(0, m_DoorSigns[0].rectTransform.DOScaleX(0, 0.1f).SetLoops(2, LoopType.Yoyo))
            .InsertCallback(0.1f, () =>
            {
                m_DoorSigns[1].enabled = m_DoorSigns[2].enabled = true;
            });
    }

    public void FailClick()
    {
        Failed(0, 0, 2);

        GetAchieve(1);

        SoundManager.Instance.PlayEffect(SoundName.effect_dui);
    }

    public void SetL9Hammer()
    {
        Failed(0, 0, 3);

        GetAchieve(2);

        SoundManager.Instance.PlayEffect(SoundName.effect_broken);

        m_Pigs[2].enabled = m_RoleA[1].enabled = true;

        // A shakes for 0.5s, then the pig rises to y 250 over the next 0.5s. Halfway up, A
        // switches to pose 2 along with the boom sound.
        DOTween.Sequence().Insert(0, m_RoleA[1].rectTransform.DOShakeScale(0.5f, 0.1f, 100))
            .Insert(0.5f, m_Pigs[2].rectTransform.DOAnchorPosY(250, 0.5f)).InsertCallback(0.75f, () =>
             {
                 SoundManager.Instance.PlayEffect(SoundName.effect_boom);

                 m_RoleA[1].enabled = false;

                 m_RoleA[2].enabled = true;
             });
    }

    public void SetL9Coin()
    {
        m_StepNow = 7;

        coinCont++;

        // Shows the coins still needed: the first call shows X2 and the third shows X0.
        m_CoinText.text = string.Format("X{0}➤", 3 - coinCont);

        if (coinCont >= 3)
        {
            Success(1, 1, 3);

            GetAchieve(0);

            SoundManager.Instance.PlayEffectDelay(SoundName.effect_wohe, 1);

            SoundManager.Instance.PlayEffectDelay(SoundName.effect_fly, 1.5f);

            // The dream bubble shrinks at 0.5s. At 1s A's object hides and pose 3 appears, sliding
            // to x -1200 from 1.5s, when the fly sound starts.
            DOTween.Sequence().Insert(0.5f, m_DreamTrans.DOScale(Vector3.zero, 0.25f))
           .InsertCallback(1, 
               () =>
               {
                   m_RoleA[0].gameObject.SetActive(false);

                   m_RoleA[3].enabled = true;

               }).Insert(1.5f, m_RoleA[3].rectTransform.DOAnchorPosX(-1200, 1));
        }
    }
}
