/*
 * Runs a timed intro and a TV choice. On open, one sequence shows two chat bubbles and then a
 * shaking gong, and its 5 s callback marks step 0 and sets m_Out. OpenTV stops that sequence and
 * branches on m_Out. Opening after the gong flickers the TV, plays music and succeeds. Opening
 * before it flickers the TV, shows a reply bubble and fails. Running out of time fails with
 * different animation, text and achievement numbers.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Level0 : LevelBase {

    public GameObject[] m_Roles;

    public RectTransform[] m_Chats;

    public RectTransform m_DongTrans;

    public Image[] m_Tvs;

    public Image m_Music;

    /// <summary>
    /// Set true only by the intro's 5 s callback; OpenTV reads it to pick success or failure.
    /// </summary>
    private bool m_Out;

    private Sequence m_Tweener;

    public override void OnOpen() {
        base.OnOpen();

        SoundManager.Instance.PlayEffect( SoundName.effect_mmsh );

        // Times in seconds: bubble 0 grows at 0 and bubble 1 at 2. Both hide at 5 and 7. The gong
        // grows at 5, shakes from 5.25 to 6.25 and shrinks at 6.25.
        m_Tweener = DOTween.Sequence()
            .Insert( 0f , m_Chats[0].DOScale( Vector3.one , 0.25f ).SetEase( Ease.OutBack ) )
            .Insert( 2f , m_Chats[1].DOScale( Vector3.one , 0.25f ).SetEase( Ease.OutBack ) )
            .InsertCallback( 2f , delegate () {
                SoundManager.Instance.PlayEffect( SoundName.effect_hmsh );
            } )
            .Insert( 5f , m_Chats[0].DOScale( Vector3.zero , 0.1f ) )
            .Insert( 7f , m_Chats[1].DOScale( Vector3.zero , 0.1f ) )
            .InsertCallback( 5f , delegate () {
                m_Out = true;

                SoundManager.Instance.PlayEffect( SoundName.effect_gm );

                m_StepNow = 0;
            } )
            .Insert( 5f , m_DongTrans.DOScale( Vector3.one , 0.25f ).SetEase( Ease.OutBack ) )
            .Insert( 5.25f , m_DongTrans.DOShakeRotation( 1f , new Vector3( 0f , 0f , 30f ) , 100 , 90f , true ) )
            .Insert( 6.25f , m_DongTrans.DOScale( Vector3.zero , 0.25f ) );

    }

    /// <summary>
    /// Timing out grants achievement 1 and shows fail animation and text 1 after 1.5 s.
    /// </summary>
    public override void TimeFinish() {
        GetAchieve( 1 );

        Failed( 1 , 1 , 1.5f );
    }

    public void OpenTV() {
        // Rewinding stops the intro and snaps its bubbles and gong back to where the sequence
        // began, so opening the TV early cuts the intro off.
        m_Tweener.Rewind( true );

        if ( m_Out ) {
            Success( 1 , 1 , 7.4f );

            GetAchieve( 0 );

            m_Roles[0].SetActive( false );

            Sequence temp = DOTween.Sequence();

            // Six callbacks 0.15 s apart (0, 0.15 … 0.75 s) toggle TV image 1. The even count
            // leaves it as it began.
            for ( int i = 0; i < 6; i++ ) {
                temp.InsertCallback( i * 0.15f , delegate () {
                    m_Tvs[1].enabled = !m_Tvs[1].enabled;

                    SoundManager.Instance.PlayEffect( SoundName.effect_xhp );
                } );
            }

            temp.InsertCallback( 0.9f , delegate () {
                m_Roles[1].SetActive( true );

                m_Tvs[0].enabled = m_Music.enabled = true;

                // Eighteen loops of 0.35 s take about 6.3 s. Starting at 0.9 s, they end near the
                // 7.3 s callback that restores the main BGM.
                m_Music.rectTransform.DOShakeScale( 0.35f , 0.5f , 100 , 90f , true ).SetLoops( 18 );

                SoundManager.Instance.StopBGM();

                SoundManager.Instance.PlayEffect( SoundName.effect_sp , true );

                SoundManager.Instance.PlayEffect( SoundName.effect_wwgk );
            } );


            temp.InsertCallback( 7.3f , delegate () {
                SoundManager.Instance.PlayBGM( SoundName.bgm_main );

                SoundManager.Instance.StopEffectLoop();
            } );

        }
        else {
            Failed( 0 , 0 , 3f );

            GetAchieve( 2 );

            m_Roles[0].SetActive( false );

            Sequence temp = DOTween.Sequence();

            for ( int i = 0; i < 6; i++ ) {
                temp.InsertCallback( i * 0.15f , delegate () {
                    m_Tvs[1].enabled = !m_Tvs[1].enabled;

                    SoundManager.Instance.PlayEffect( SoundName.effect_xhp );

                } );
            }

            temp.InsertCallback( 0.9f , delegate () {
                // The localized string holds line breaks as a literal backslash-n, so they are
                // turned into real newlines.
                m_LnaguageTexts[0].text = LanguageManager.Instance.GetLanguage( "402" ).Replace( "\\n" , "\n" );
                SoundManager.Instance.PlayEffect( SoundName.effect_mmsh );
            } ).Insert( 0.9f , m_Chats[0].DOScale( Vector3.one , 0.1f ).SetEase( Ease.OutBack ) ).InsertCallback( 0.9f , delegate () {
                m_Roles[2].SetActive( true );
                SoundManager.Instance.PlayEffect( SoundName.effect_dui );
            } );
        }
    }



}
