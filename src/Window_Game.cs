/*
 * Drives the main game screen, which has a level-select page and the in-level view. Init builds
 * reusable, paused DOTween animations for the intro, the top bar and each achievement icon.
 * Opening the window or returning from a level replays the intro. Btn_Start loads a level prefab
 * under the first game root, and BackMain destroys it again. Popups are cached by name under the
 * second game root and tracked in open order so the close trigger can close the newest one. Saved
 * progress is read from GameDataManager, and it decides which level pages, names and buttons are
 * available.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Coffee.UIExtensions;

public class Window_Game : WindowBase
{
    public LevelBase m_LevelNow { get; private set; }

    public int m_LevelIndex { get; private set; }

    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();

    private List<string> m_OpenedPop = new List<string>();

    public Image m_PopCloseTrigger;

    public Image[] m_Achievements;

    public Image[] m_NextPrevs;

    public Image[] m_LevelNextPrevs;

    public Text m_LevelNameText;

    public RectTransform[] m_GameRoots;

    public RectTransform m_UITopTrans;

    public RectTransform m_UIDownTrans;

    public RectTransform m_NameTrans;

    public RectTransform m_PointerTrans;

    public GameObject m_MainBG;

    public GameObject[] m_AndroidHideGos;

    public RectTransform m_GuidTrans;

    /// <summary>
    /// Upper bound on the level index used by the page and Start checks; indices 0..m_LevelMax are
    /// reachable.
    /// </summary>
    internal int m_LevelMax = 25;

    private UIShiny[] m_AchievementShiny;

    private Sequence[] m_AchievementTweeners;

    private Sequence m_OpenTweener;

    private Tweener m_TopTweener;

    /// <summary>
    /// Saved progress value read on open, on return and after loading a level; the page at
    /// m_LevelNowMax + 1 is treated as the "more games" page.
    /// </summary>
    private int m_LevelNowMax;

    public override void Init()
    {
        base.Init();
        m_AndroidHideGos[0].SetActive(!AppConst.HideStore);
        for (int i = 1; i < m_AndroidHideGos.Length; i++)
        {
            m_AndroidHideGos[i].SetActive(!AppConst.HideAppraise);
        }
        // Lowers the top bar by UIRoot's m_UpPos offset. This is done before the tween is built,
        // so the adjusted position becomes the tween's end point.
        m_UITopTrans.anchoredPosition = new Vector2(m_UITopTrans.anchoredPosition.x, m_UITopTrans.anchoredPosition.y - UIRoot.Instance.m_UpPos);
        // Slides the top bar in from y = 1000. It is kept alive and paused so it can be replayed
        // with Restart.
        m_TopTweener = m_UITopTrans.DOAnchorPosY(1000f, 0.5f).From().SetEase(Ease.OutBack).SetAutoKill(false).Pause();
        // Forces the layout to be computed now so the bottom children sit at their final positions
        // before the From() tweens below capture them.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_UIDownTrans);
        m_OpenTweener = DOTween.Sequence().SetAutoKill(false).Pause();
        m_OpenTweener.AppendCallback(delegate
        {
            m_TopTweener.Restart(true);
        });
        // Staggers the bottom buttons by 0.15 s per child index: child 0 starts at 0 s and child 3
        // at 0.45 s. Each one rises from y = -1500.
        for (int num = m_UIDownTrans.childCount - 1; num >= 0; num--)
        {
            m_OpenTweener.Insert((float)num * 0.15f, m_UIDownTrans.GetChild(num).DOLocalMoveY(-1500f, 0.5f).From().SetEase(Ease.OutBack));
        }
        m_OpenTweener.Insert(0.35f, m_NameTrans.DOScale(Vector3.zero, 0.5f).From().SetEase(Ease.OutBack));
        m_OpenTweener.Insert(0.15f, m_NextPrevs[0].rectTransform.DOAnchorPosX(1500f, 0.5f).From().SetEase(Ease.OutBack));
        m_OpenTweener.Insert(0.15f, m_NextPrevs[1].rectTransform.DOAnchorPosX(-1500f, 0.5f).From().SetEase(Ease.OutBack));
        // Turned off once positions are settled so the layout group does not reposition children
        // while they are being tweened.
        m_UIDownTrans.GetComponent<HorizontalLayoutGroup>().enabled = false;
        m_AchievementShiny = new UIShiny[m_Achievements.Length];
        m_AchievementTweeners = new Sequence[m_Achievements.Length];
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            m_AchievementShiny[i] = m_Achievements[i].GetComponent<UIShiny>();
            int index = i;
            // Squashes the icon horizontally three times (yoyo), pops it to 1.5x, shakes its
            // rotation, returns it to 1x, then starts the shine effect. The sequence stays paused
            // until GetAchievement restarts it.
            m_AchievementTweeners[i] = DOTween.Sequence().Append(m_Achievements[i].rectTransform.DOScale(new Vector2(0, 1), 0.1f).From().SetLoops(3, LoopType.Yoyo))
                .Append(m_Achievements[i].rectTransform.DOScale(new Vector2(1.5f, 1.5f), 0.15f))
                .Append(m_Achievements[i].rectTransform.DOShakeRotation(0.1f, new Vector3(0, 0, 60), 1))
                .Append(m_Achievements[i].rectTransform.DOScale(Vector2.one, 0.05f))
                .AppendCallback(delegate
                {
                    m_AchievementShiny[index].Play();
                }).SetAutoKill(false).Pause();
            m_Achievements[i].rectTransform.localScale = Vector3.one;
        }
        // Starts the level pages at the saved progress, clamped to 0..m_LevelMax.
        m_LevelIndex = Mathf.Clamp(GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, string.Empty).ToInt(), 0, m_LevelMax);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        m_OpenTweener.Restart(true);
        // Unlike Init, this value is not clamped, so it can exceed m_LevelMax.
        m_LevelNowMax = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, string.Empty).ToInt();
        // Room arrows only apply inside a level, so they are hidden on the level-select page.
        m_LevelNextPrevs[0].enabled = m_LevelNextPrevs[1].enabled = false;
        RefreshLevel();
        // The guide bubble appears until the KeyGuide flag is saved. Window_Hint.OnClose sets that
        // flag.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyGuide, string.Empty).ToBool())
        {
            return;
        }
        // Scales the guide in over 0.25 s, holds it for 3 s, then scales it out.
        DOTween.Sequence().Append(m_GuidTrans.DOScale(Vector2.one, 0.25f).SetEase(Ease.OutBack)).AppendInterval(3f).Append(m_GuidTrans.DOScale(Vector2.zero, 0.25f));
    }

    public void BackMain()
    {
        // Progress is re-read first because the level just played may have raised it, and
        // RefreshLevel depends on it.
        m_LevelNowMax = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, string.Empty).ToInt();
        CloseLevelNow();
        RefreshLevel();
        m_MainBG.SetActive(true);
        m_PointerTrans.rotation = Quaternion.identity;
        m_LevelNextPrevs[0].enabled = m_LevelNextPrevs[1].enabled = false;
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        m_OpenTweener.Restart(true);
    }

    /// <summary>
    /// Replaces any current level with prefab "L" + levelIndex. It calls Init before OnOpen, then
    /// snaps the room panel and the top bar to their final positions instead of animating them.
    /// </summary>
    public LevelBase OpenLevel(int levelIndex)
    {
        CloseLevelNow();
        GameObject original = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "L" + levelIndex);
        m_LevelNow = UnityEngine.Object.Instantiate(original).GetComponent<LevelBase>();
        m_LevelNow.transform.SetParent(m_GameRoots[0], false);
        m_LevelNow.Init();
        m_LevelNow.OnOpen();
        // Set before RefreshAchievement, which loads the prefab for m_LevelIndex.
        m_LevelIndex = levelIndex;
        MoveLevelPanel(m_LevelNow.m_RoomIndex);
        // Finishes the 0.25 s slide started by MoveLevelPanel at once, so the level appears
        // already on its saved room.
        m_LevelNow.m_Trans.DOComplete();
        RefreshAchievement();
        m_TopTweener.Restart(true);
        // Restart then Complete puts the top bar straight into its final position.
        m_TopTweener.Complete();
        m_LevelNowMax = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, string.Empty).ToInt();
        return m_LevelNow;
    }

    public void CloseLevelNow()
    {
        if (m_LevelNow == null)
        {
            return;
        }
        // Popups are closed and destroyed before the level's own OnClose runs.
        ClearPop();
        m_LevelNow.OnClose();
        UnityEngine.Object.Destroy(m_LevelNow.gameObject);
        m_LevelNow = null;
    }

    /// <summary>
    /// Each name is instantiated and given Init only once, then reused. Every call runs OnOpen and
    /// moves the name to the end of m_OpenedPop, so the list holds no duplicates and ends with the
    /// newest popup. The (T) cast throws if the cached popup is not a T.
    /// </summary>
    public T OpenPop<T>(string popName) where T : PopBase
    {
        PopBase value;
        if (!m_PopDic.TryGetValue(popName, out value))
        {
            GameObject original = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, popName);
            value = UnityEngine.Object.Instantiate(original).GetComponent<PopBase>();
            value.transform.SetParent(m_GameRoots[1], false);
            m_PopDic.Add(popName, value);
            value.Init();
        }
        value.OnOpen();
        m_OpenedPop.Remove(popName);
        m_OpenedPop.Add(popName);
        m_PopCloseTrigger.enabled = true;
        return (T)value;
    }

    /// <summary>
    /// Returns null for a name never opened since the last ClearPop; it does not load anything.
    /// </summary>
    public T GetPop<T>(string popName) where T : PopBase
    {
        PopBase value;
        if (!m_PopDic.TryGetValue(popName, out value))
        {
            return null;
        }
        return (T)value;
    }

    public void ClosePop(string popName)
    {
        PopBase value;
        if (!m_PopDic.TryGetValue(popName, out value))
        {
            return;
        }
        // An inactive popup is treated as already closed, so its name stays in m_OpenedPop.
        if (!value.gameObject.activeInHierarchy)
        {
            return;
        }
        value.OnClose();
        m_OpenedPop.Remove(popName);
        // The tap-to-close trigger stays enabled while any other popup is still listed.
        if (m_OpenedPop.Count > 0)
        {
            return;
        }
        m_PopCloseTrigger.enabled = false;
    }

    /// <summary>
    /// Runs OnClose only on active popups but destroys all of them, so the next OpenPop for any
    /// name instantiates it again.
    /// </summary>
    public void ClearPop()
    {
        foreach (KeyValuePair<string, PopBase> item in m_PopDic)
        {
            if (item.Value.gameObject.activeInHierarchy)
            {
                item.Value.OnClose();
            }
            UnityEngine.Object.Destroy(item.Value.gameObject);
        }
        m_PopDic.Clear();
        m_OpenedPop.Clear();
        m_PopCloseTrigger.enabled = false;
    }

    public void Btn_ClosePop()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // Closes the most recently opened popup. It needs m_OpenedPop to be non-empty; the trigger
        // is enabled only while a popup is listed.
        ClosePop(m_OpenedPop[m_OpenedPop.Count - 1]);
    }

    /// <summary>
    /// The enable checks show that m_NextPrevs[1] steps back and m_NextPrevs[0] steps forward. For
    /// example, with m_LevelNowMax = 3, pages 0..3 show level names "1".."4". Page 4 shows the
    /// more-games text, the forward arrow is hidden, and Start opens the more-games link.
    /// </summary>
    public void RefreshLevel()
    {
        RefreshAchievement();
        if (m_LevelIndex <= 0)
        {
            m_NextPrevs[1].enabled = false;
        }
        else
        {
            m_NextPrevs[1].enabled = true;
        }
        if (m_LevelIndex > m_LevelMax || m_LevelIndex > m_LevelNowMax)
        {
            m_NextPrevs[0].enabled = false;
        }
        else
        {
            m_NextPrevs[0].enabled = true;
        }
        if (m_LevelIndex > m_LevelNowMax || m_LevelIndex > m_LevelMax)
        {
            // The localized text holds literal "\n" sequences, which are turned into real line
            // breaks here.
            m_LevelNameText.text = LanguageManager.Instance.GetLanguage(LanguageID.GameMoreGame).Replace("\\n", "\n");
        }
        else
        {
            m_LevelNameText.text = LanguageManager.Instance.GetLanguage(LanguageID.GameLevelName).Replace("[num]", (m_LevelIndex + 1).ToString());
        }
    }

    public void RefreshAchievement()
    {
        string text = string.Empty;
        // Loads the level prefab only to read its m_LevelName, which forms the prefix of the
        // achievement keys.
        GameObject gameObject = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "L" + m_LevelIndex);
        if (gameObject != null)
        {
            text = gameObject.GetComponent<LevelBase>().m_LevelName;
        }
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            // The key for achievement i is the level name + "A" + i. The same key names both the
            // saved flag and the icon sprite.
            string getAchievement = text + "A" + i;
            if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, getAchievement, string.Empty).ToBool())
            {
                m_Achievements[i].sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, getAchievement);
                m_Achievements[i].enabled = true;
                m_AchievementShiny[i].Play();
            }
            else
            {
                m_Achievements[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Shows the icon with keyName's sprite and replays its pop-in sequence built in Init. It does
    /// not save anything.
    /// </summary>
    public void GetAchievement(int index, string keyName)
    {
        m_Achievements[index].sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, keyName);
        m_Achievements[index].enabled = true;
        m_AchievementTweeners[index].Restart(true);
    }

    /// <summary>
    /// Rooms run from 0 to 3, and an arrow is shown only if the neighbouring room exists and its
    /// m_RoomEnable entry is true. The panel x-position is (2 - room) * 750: room 0 gives 1500,
    /// room 2 gives 0 and room 3 gives -750.
    /// </summary>
    public void MoveLevelPanel(int index)
    {
        int num = index - 1;
        int num2 = index + 1;
        if (num < 0)
        {
            m_LevelNextPrevs[1].enabled = false;
        }
        else if (!m_LevelNow.m_RoomEnable[num])
        {
            m_LevelNextPrevs[1].enabled = false;
        }
        else
        {
            m_LevelNextPrevs[1].enabled = true;
        }
        if (num2 > 3)
        {
            m_LevelNextPrevs[0].enabled = false;
        }
        else if (!m_LevelNow.m_RoomEnable[num2])
        {
            m_LevelNextPrevs[0].enabled = false;
        }
        else
        {
            m_LevelNextPrevs[0].enabled = true;
        }
        m_LevelNow.m_RoomIndex = index;
        m_LevelNow.m_Trans.DOAnchorPosX((float)((2 - m_LevelNow.m_RoomIndex) * 750), 0.25f, false).SetEase(Ease.Linear);
    }

    public void Btn_LevelNextPrev(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // Arrows are hidden when the target room is out of range or disabled; only their
        // visibility is set here.
        MoveLevelPanel(m_LevelNow.m_RoomIndex + value);
    }

    public void Btn_Start()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        if (m_LevelIndex > m_LevelNowMax || m_LevelIndex > m_LevelMax)
        {
            Application.OpenURL(AppConst.MoreGameUrl);
            return;
        }
        // Resets the intro to its start state; BackMain replays it later.
        m_OpenTweener.Rewind();
        OpenLevel(m_LevelIndex);
        m_MainBG.SetActive(false);
    }

    public void Btn_NextPrev(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // No bounds check is made here; the range is enforced by RefreshLevel hiding the arrows at
        // the ends.
        m_LevelIndex += value;
        RefreshLevel();
    }

    public void Btn_Achievement(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // An icon is enabled only when its achievement has been earned, so enabled doubles as the
        // earned flag.
        if (m_Achievements[index].enabled)
        {
            WindowManager.Instance.OpenWindow<Window_Achievement>(WindowName.Window_Achievement).ShowAchievement(m_Achievements[index].sprite);
        }
        else
        {
            UIRoot.Instance.ShowFloat(LanguageID.GameLackAchieve);
        }
    }

    public void Btn_Help()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // No hints are offered on the more-games page.
        if (m_LevelIndex > m_LevelNowMax || m_LevelIndex > m_LevelMax)
        {
            return;
        }
        WindowManager.Instance.OpenWindow<Window_Hint>(WindowName.Window_Hint);
    }

    public void Btn_Setting()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        Application.OpenURL(AppConst.LikeUrl);
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        UIRoot.Instance.CaptureShare(delegate
        {
            MyUtility.Share();
        });
    }

    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        Application.OpenURL(AppConst.MoreGameUrl);
    }

    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    public void Btn_HideGuide()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // Stops the timed guide animation so it cannot scale the guide back in or out after this.
        m_GuidTrans.DOKill();
        m_GuidTrans.DOScale(Vector2.zero, 0.25f);
    }
}
