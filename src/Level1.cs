/*
 * Runs a stained-cloth-and-TV level. Init starts the looping drip line and the TV sound loop, and
 * CloseTV switches the TV off. SetL1Cloth always fails: fires grow, pulse and burn away cloth 0
 * and the stain, and TV image 0 is swapped for image 1. SetL1WetCloth fails with a shaking blast
 * and TV image 2 if m_TVOpen is still on. Otherwise it succeeds by fading the stain away and
 * cross-fading between the two cloth images.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level1 : LevelBase {

    public GameObject[] m_Roles;

    public Image[] m_TVs;

    public Image m_TVOpen;

    //衣服上的红酒
    public Image m_Hot;

    //红酒流淌线
    public Image m_HotLine;

    //两件衣服
    public Image[] m_Cloths;

    public RectTransform[] m_Fires;

    public RectTransform m_Bammm;

    public override void Init() {
        base.Init();

        // A 1 s fill restarts endlessly (-1 loops), so the line keeps running until it is hidden.
        m_HotLine.DOFillAmount( 1f , 1f ).SetLoops( -1 );

        // Looping TV sound; CloseTV and both cloth methods stop it.
        SoundManager.Instance.PlayEffect( SoundName.effect_sp , true );
    }

    public void CloseTV() {
        m_TVOpen.enabled = false;

        m_Roles[0].SetActive( false );

        SoundManager.Instance.StopEffectLoop();
    }

    public void SetL1Cloth() {
        // Blocks input as soon as the outcome is fixed, before the role swap; Failed sets the same
        // flag again.
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;

        SoundManager.Instance.StopEffectLoop();

        m_Roles[0].SetActive( false );
        m_Roles[1].SetActive( true );

        // The result opens after 5.25 s, after the last step of the sequence below at 3.3 s.
        Failed( 0 , 0 , 5.25f );

        GetAchieve( 1 );

        // Fires pop up at 1 s, then pulse in 4 yoyo loops of 0.5 s from 1.15 to 3.15 s, and shrink
        // at 3.15 s. The second fire keeps a negative x scale so it stays mirrored.
        DOTween.Sequence()
            .InsertCallback( 1f , delegate () {
                SoundManager.Instance.PlayEffect( SoundName.effect_burn );
            } )
            .Insert( 1f , m_Fires[0].DOScale( Vector3.one , 0.15f ) )
            .Insert( 1f , m_Fires[1].DOScale( new Vector2( -1f , 1 ) , 0.15f ) )
            .InsertCallback( 1.15f , delegate () {
                m_TVOpen.enabled = false;
            } )
            .Insert( 1.15f , m_Fires[0].DOScale( new Vector2( 1.1f , 1.1f ) , 0.5f ).SetLoops( 4 , LoopType.Yoyo ) )
            .Insert( 1.15f , m_Fires[1].DOScale( new Vector2( -1.1f , 1.1f ) , 0.5f ).SetLoops( 4 , LoopType.Yoyo ) )
            .InsertCallback( 3.15f , delegate () {
                // Hides TV image 0, cloth 0, the stain and the line in one step, then shows TV
                // image 1.
                m_TVs[0].enabled = m_Cloths[0].enabled = m_HotLine.enabled = m_Hot.enabled = false;

                m_TVs[1].enabled = true;
            } )
            .Insert( 3.15f , m_Fires[0].DOScale( Vector2.zero , 0.15f ) )
            .Insert( 3.15f , m_Fires[1].DOScale( Vector2.zero , 0.15f ) )
            .InsertCallback( 3.3f , delegate () {
                SoundManager.Instance.PlayEffect( SoundName.effect_dui );

                m_Roles[1].SetActive( false );
                m_Roles[2].SetActive( true );
            } );
    }

    public void SetL1WetCloth() {
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;

        SoundManager.Instance.StopEffectLoop();

        m_Roles[0].SetActive( false );
        m_Roles[1].SetActive( true );

        // The outcome rests only on whether CloseTV ran earlier and switched m_TVOpen off.
        if ( m_TVOpen.enabled ) {
            Failed( 0 , 0 , 4f );

            GetAchieve( 2 );

            DOTween.Sequence()
                .InsertCallback( 1f , delegate () {
                    SoundManager.Instance.PlayEffect( SoundName.effect_boom );
                } )
                .Insert( 1f , m_Bammm.DOScale( Vector3.one , 0.15f ).SetEase( Ease.OutBack ) )
                .Insert( 1.15f , m_Bammm.DOShakeRotation( 1f , new Vector3( 0f , 0f , 5f ) , 100 , 90f , true ) )

                .InsertCallback( 1.5f , delegate () {
                    // Hides the TV, cloth 1, the stain and the line, and turns m_TVOpen off,
                    // before showing TV image 2.
                    m_TVs[0].enabled = m_Cloths[1].enabled = m_HotLine.enabled = m_Hot.enabled = m_TVOpen.enabled = false;

                    m_TVs[2].enabled = true;
                } )
                .Insert( 2.15f , m_Bammm.DOScale( Vector3.zero , 0.15f ) )
                .InsertCallback( 2.3f , delegate () {

                    SoundManager.Instance.PlayEffect( SoundName.effect_dui );

                    m_Roles[1].SetActive( false );
                    m_Roles[2].SetActive( true );
                } );

        }
        else {
            // Success shows its result after 3.5 s, while the 1 s fades below finish at 2 s.
            Success( 1 , 1 , 3.5f );

            GetAchieve( 0 );

            // Over 1 s the stain and line fade out while cloth 0 fades in and cloth 1 fades out.
            DOTween.Sequence()
                .Insert( 1f , m_Hot.DOFade( 0f , 1f ) )
                .Insert( 1f , m_HotLine.DOFade( 0f , 1f ) )
                .Insert( 1f , m_Cloths[0].DOFade( 1 , 1f ) )
                .Insert( 1f , m_Cloths[1].DOFade( 0 , 1f ) )
                .InsertCallback( 1.5f , delegate () {
                    SoundManager.Instance.PlayEffect( SoundName.effect_laugh1 );
                } );

        }
    }

}
