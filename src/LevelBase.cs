/*
 * Shared level logic. Init opens the bag window, finds the game window, sizes the step flags and
 * sets the goal text. OnOpen turns the clock pointer once over m_Time seconds and calls TimeFinish
 * when the turn ends. Success and Failed stop the pointer, block input and open the result window
 * after a delay; Success also advances the saved level. Operation routes a string command to a
 * method by name. Steps and achievements are saved as "True" under keys built from m_LevelName.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelBase : GameBase {

    public string m_LevelName;

    /// <summary>
    /// Sets the length of m_Steps; setting m_StepNow to this value or more throws.
    /// </summary>
    public int m_StepMax;

    public int m_Time = 30;

    public CombinationInfo[] m_Combinations;

    public int m_RoomIndex = 2;

    /// <summary>
    /// Four room flags; only index 2, which is also the default m_RoomIndex, starts enabled.
    /// </summary>
    public bool[] m_RoomEnable = {

		false,
		false,
		true,
		false
	};

    private bool[] m_Steps;

    protected Window_Game m_WindowGame;

    protected Window_Bag m_WindowBag;

    /// <summary>
    /// Records every command name passed to Operation; each value is true.
    /// </summary>
    protected Dictionary<string, bool> m_OperationDic = new Dictionary<string, bool>();

    /// <summary>
    /// The getter returns the first unfinished step, or the last index when all are done: flags
    /// {T,F,F} give 1 and {T,T,T} give 2. The setter marks a step done and saves
    /// m_LevelName+"H"+index.
    /// </summary>
    public int m_StepNow {
        get {
            for ( int i = 0; i < m_Steps.Length; i++ ) {
                if ( !m_Steps[i] ) {
                    return i;
                }
            }

            return m_Steps.Length - 1;
        }
        set {
            m_Steps[value] = true;

            GameDataManager.SetSerializeData( AppConst.GameGlobalFile , m_LevelName + "H" + value , true.ToString() );
        }
    }

    public RectTransform m_Trans {
        get;
        private set;
    }

    public override void Init() {
        m_WindowBag = WindowManager.Instance.OpenWindow<Window_Bag>( WindowName.Window_Bag );
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>( WindowName.Window_Game );

        // All steps start unfinished on each Init; saved H flags are not read back here.
        m_Steps = new bool[ m_StepMax ];

        m_Trans = GetComponent<RectTransform>();

        m_WindowBag.m_BagText.text = LanguageManager.Instance.GetLanguage( LanguageID.GameTarget ) + LanguageManager.Instance.GetLanguage( m_LevelName + "Target" );

        base.Init();
    }

    public override void OnOpen() {
        base.OnOpen();


        m_WindowGame.m_PointerTrans.rotation = Quaternion.identity;
        // A -360 degree turn with FastBeyond360 is one full clockwise revolution. Linear easing
        // spreads it evenly over m_Time, 30 s by default.
        m_WindowGame.m_PointerTrans.DORotate( new Vector3( 0f , 0f , -360f ) , m_Time , RotateMode.FastBeyond360 ).SetEase( Ease.Linear ).OnComplete( delegate () {
            SoundManager.Instance.PlayEffect( SoundName.effect_timeOver );
            TimeFinish();


        } );

        AdManager.Instance.ShowInter();
    }

    public override void OnClose() {
        base.OnClose();

        // Killing the pointer tween keeps its time-out callback from firing after the level
        // closes.
        m_WindowGame.m_PointerTrans.DOKill( false );
        SoundManager.Instance.StopEffect();
        SoundManager.Instance.StopEffectLoop();

        CoroutineManager.Instance.DelayFrame( delegate () {
            CoroutineManager.Instance.RemoveAll();
        } );
    }

    public virtual void TimeFinish() {
        Failed( 0 , 0 , 1.5f );
    }

    public void Operation( string parameter ) {
        if ( string.IsNullOrEmpty( parameter ) ) {
            return;
        }

        // Examples: "SetL1Cloth" calls SetL1Cloth with null, and "Foo_bar" calls Foo with "bar".
        // Parts after the second are dropped, and a name with no matching method is ignored.
        string[] temp_split = parameter.Split( '_' );

        if ( !m_OperationDic.ContainsKey( temp_split[0] ) ) {
            m_OperationDic.Add( temp_split[0] , true );
        }

        SendMessage( temp_split[0] , temp_split.Length >= 2 ? temp_split[1] : null , SendMessageOptions.DontRequireReceiver );
    }

    public void GetAchieve( int index ) {
        string key = m_LevelName + "A" + index;

        // An achievement already saved returns early, so the game window is told about each one
        // only once.
        if ( GameDataManager.GetSerializeData( AppConst.GameGlobalFile , key ).ToBool() ) {
            return;
        }

        GameDataManager.SetSerializeData( AppConst.GameGlobalFile , key , true.ToString() );

        m_WindowGame.GetAchievement( index , key );
    }

    public virtual void Success( int animType = 1 , int textType = 1 , float delayTime = 3f ) {//答对
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;

        m_WindowGame.m_PointerTrans.DOKill( false );

        // Only clearing the furthest unlocked level moves the save on. Saved 5 with level index 5
        // becomes 6; with index 3 it stays 5.
        int temp_levelNow = GameDataManager.GetSerializeData( AppConst.GameGlobalFile , AppConst.KeyLevelNow ).ToInt();

        if ( temp_levelNow == m_WindowGame.m_LevelIndex ) {
            GameDataManager.SetSerializeData( AppConst.GameGlobalFile , AppConst.KeyLevelNow , ( temp_levelNow + 1 ).ToString() );
        }

        // The result window opens with outcome 1 after delayTime, using the real-time delay.
        CoroutineManager.Instance.DelayRealTime( delayTime , delegate () {
            WindowManager.Instance.OpenWindow<Window_Result>( WindowName.Window_Result ).ShowResult( 1 , animType , textType );

        } );
    }

    public virtual void Failed( int animType = 0 , int textType = 0 , float delayTime = 3f ) //答错
    {
        UIRoot.Instance.m_LoadingBG.raycastTarget = true;

        m_WindowGame.m_PointerTrans.DOKill( false );

        // Same flow as Success but with outcome 0, and the saved level is left unchanged.
        CoroutineManager.Instance.DelayRealTime( delayTime , delegate () {
            WindowManager.Instance.OpenWindow<Window_Result>( WindowName.Window_Result ).ShowResult( 0 , animType , textType );

        } );

    }

    public void Btn_OpenPop( string popName ) {
        SoundManager.Instance.PlayEffect( SoundName.effect_gameclick );

        m_WindowGame.OpenPop<PopBase>( popName );
    }

}
