/*
 * Runs a level with a jumping role, a bird, bread and bugs. BirdClick, BreadClick and SetL10Bug2
 * fail, SetL10Bread succeeds, and SetL10Bug only plays a sound. One jump tween is built paused
 * when the level opens and is reused by every Jump call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level10 : LevelBase {

    public Image m_JumpRoleA;

    public Image[] m_RoleE;

    public Image m_Bugs;

    public GameObject m_RoleARotate;

    private Tweener m_JumpTweener;

    public override void OnOpen() {
        base.OnOpen();

        // Rises 180 on y in 0.25 s and yoyos back, 0.5 s in all. The image shows only while the
        // tween plays, and auto-kill is off so Restart can reuse it.
        m_JumpTweener = m_JumpRoleA.rectTransform.DOAnchorPosY( 180f , 0.25f ).SetLoops( 2 , LoopType.Yoyo )
            .OnPlay( delegate () {
                m_JumpRoleA.enabled = true;
            } )
            .OnComplete( delegate () {
                m_JumpRoleA.enabled = false;
            } ).SetAutoKill( false ).Pause();
    }

    public void BirdClick() {
        Failed( 0 , 0 , 2f );

        SoundManager.Instance.PlayEffect( SoundName.effect_dui );

        SoundManager.Instance.PlayEffectDelay( SoundName.effect_bird , 0.5f );
    }

    public void BreadClick() {
        Failed( 0 , 0 , 2f );

        GetAchieve( 1 );

        SoundManager.Instance.PlayEffect( SoundName.effect_dui );
    }

    public void SetL10Bug() {
        SoundManager.Instance.PlayEffect( SoundName.effect_bird );
    }

    public void SetL10Bug2() {
        Failed( 0 , 0 , 4f );

        GetAchieve( 2 );

        SoundManager.Instance.PlayEffect( SoundName.effect_dui );

        // After 1 s the bugs and role image 0 hide and the rotating role appears.
        CoroutineManager.Instance.DelayTime( 1f , delegate () {
            m_Bugs.enabled = m_RoleE[0].enabled = false;

            m_RoleARotate.SetActive( true );

            SoundManager.Instance.PlayEffect( SoundName.effect_adml );
        } );

    }

    public void SetL10Bread() {
        Success();

        GetAchieve( 0 );

        SoundManager.Instance.PlayEffect( SoundName.effect_dui );

        // After 1 s role image 0 is swapped for image 1.
        CoroutineManager.Instance.DelayTime( 1f , delegate () {
            m_RoleE[0].enabled = false;

            m_RoleE[1].enabled = true;
            SoundManager.Instance.PlayEffect( SoundName.effect_dizziness );
        } );
    }

    public void Jump() {
        // A jump already in progress keeps playing forward instead of restarting from the ground.
        if ( m_JumpTweener.IsPlaying() ) {
            m_JumpTweener.PlayForward();
        }
        else {
            m_JumpTweener.Restart();
        }
    }

}
