/*
 * Drives whole-game scenarios through the GameTest harness. Each test starts a level or reboots
 * with seeded saved values, then feeds scripted commands (tap, wait, item, call) through Play. It
 * then checks windows, saved keys and component state. Static switches on MobileAds,
 * UnityPurchasing and Screen steer the ad, purchase and layout branches, and each test that sets
 * one restores it so later tests start from defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and error paths the jobs rest on (issue 8).</summary>
public class RuleTests : GameTest
{
    private Window_Hint Hint => Window<Window_Hint>(WindowName.Window_Hint);

    /// <summary>
    /// Single throws unless exactly one bag slot holds the name, so a duplicate item also fails the
    /// test.
    /// </summary>
    private BagItem Item(string name) => Engine.Objects.Select(o => o.GetComponent<BagItem>()).Single(i => i != null && i.m_Info != null && i.m_Info.m_ItemName == name);

    /// <summary>
    /// Sorted so that comparisons ignore slot order.
    /// </summary>
    private string[] Items() => Engine.Objects.Select(o => o.GetComponent<BagItem>()).Where(i => i != null && i.m_Info != null).Select(i => i.m_Info.m_ItemName).OrderBy(n => n).ToArray();

    [Fact]
    public void LevelBase_StepKeysAndOperationNamesSplitOnTheUnderscore()
    {
        // Btn_Go is expected to unlock hint page 1 but not page 0, and to leave the level at step
        // 0.
        Level6 level = (Level6)StartLevel(6);
        Play("call Level6 Btn_Go");
        Assert.Equal("True", Saved("L6H1"));
        Assert.Equal(string.Empty, Saved("L6H0"));
        Assert.Equal(0, level.m_StepNow);

        // The third underscore part, "ignored", must not stop the operation from opening Pop6Game.
        Play("call Level6 Operation GameStart_Pop6Game_ignored");
        Assert.True(Game.GetPop<Pop6Game>("Pop6Game").gameObject.activeInHierarchy);
        Assert.Equal("True", Saved("L6H2"));
        Play("call Window_Game Btn_ClosePop");

        // Unrelated parameter text must not keep the tap from adding L6BigMarbles and saving L6A2.
        Engine.FindActive("GetL6BigMarbles").GetComponent<OperationGetSet>().m_Parameters = "first_second";
        Play("tap GetL6BigMarbles");
        Assert.Equal("True", Saved("L6A2"));
        Assert.True(Bag.HasItem("L6BigMarbles"));
    }

    [Fact]
    public void LevelBase_UnlocksOnlyFromTheFurthestLevelGrantsAchievementsOnceAndFailsOnTimeOut()
    {
        StartLevel(1);
        Play("tap GetL1Cloth", "wait 1", "item L1Cloth tap", "tap SetL1Cloth", "wait 6", "call Window_Result Btn_Restart");
        Assert.True(Game.m_Achievements[1].enabled);
        // Finishing again leaves the achievement icon at scale 1 after 0.05 s, so a second
        // completion does not replay the grant.
        Play("tap GetL1Cloth", "wait 1", "item L1Cloth tap", "tap SetL1Cloth", "wait 0.05");
        Assert.Equal(1f, Game.m_Achievements[1].rectTransform.localScale.x);
        Assert.Equal("True", Saved("L1A1"));

        Play("wait 6", "call Window_Result Btn_Restart");
        // With the furthest level saved as 5, winning level 1 still gives result 1 but leaves the
        // saved value at 5.
        Save(AppConst.KeyLevelNow, "5");
        Play("tap CloseTV", "tap GetL1WetCloth", "wait 1", "item L1WetCloth tap", "tap SetL1WetCloth", "wait 4");
        Assert.Equal(1, Result());
        Assert.Equal("5", Saved(AppConst.KeyLevelNow));

        // Timing trace: Result is still -1 at 29 s, the time-over effect has played by 30.5 s, and
        // Result reads 0 by 32.5 s.
        Play("call Window_Result Btn_Restart", "wait 29");
        Assert.Equal(-1, Result());
        Play("wait 1.5");
        Assert.Equal(SoundName.effect_timeOver.ToString(), SoundManager.Instance.m_ASEffect.lastOneShot.name);
        Play("wait 2");
        Assert.Equal(0, Result());
        Assert.Equal("5", Saved(AppConst.KeyLevelNow));
    }

    [Fact]
    public void WindowBag_SelectsDeselectsOpensBagPopsDeletesTheSelectedItemAndChainsCombinations()
    {
        StartLevel(15);
        Play("tap GetL15Card1", "tap GetL15CardSet1", "wait 1", "item L15Card1 tap");
        Assert.True(Bag.IsSelect("L15Card1"));
        Assert.Equal("L15Card1", Bag.m_BagText.text);
        // A selected icon grows to 1.75. Selecting another item returns it to 1, and tapping the
        // selected item again clears both the selection and the label.
        Assert.Equal(1.75f, Item("L15Card1").m_Icon.rectTransform.localScale.x);
        Play("item L15Coin tap");
        Assert.True(Bag.IsSelect("L15Coin"));
        Assert.Equal(1f, Item("L15Card1").m_Icon.rectTransform.localScale.x);
        Play("item L15Coin tap");
        Assert.Null(Bag.m_SelectedItem);
        Assert.Equal(string.Empty, Bag.m_BagText.text);

        // Tapping an item that owns a pop toggles the pop and its close trigger. Tapping it while
        // another item is selected opens the pop and moves the selection to it.
        Play("item L15CardSet1 tap");
        PopBase pop = Game.GetPop<PopBase>("L15CardSet1");
        Assert.True(pop.gameObject.activeInHierarchy);
        Assert.True(Game.m_PopCloseTrigger.enabled);
        Play("item L15CardSet1 tap");
        Assert.False(pop.gameObject.activeInHierarchy);
        Assert.False(Game.m_PopCloseTrigger.enabled);
        Play("item L15Card1 tap", "item L15CardSet1 tap");
        Assert.True(pop.gameObject.activeInHierarchy);
        Assert.True(Bag.IsSelect("L15CardSet1"));
        // The open pop's close trigger covers the scene, so the level's code deletes it.
        Assert.False(m_Host.Execute("tap GetL15Card2"));
        // Deleting the selected item also closes its open pop and clears the selection.
        Bag.DeleteItem("L15CardSet1");
        Assert.False(pop.gameObject.activeInHierarchy);
        Assert.Null(Bag.m_SelectedItem);

        // Chain trace: Card2 plus Card1 destroys Card1, keeps Card2 and adds L2Tape. L2Tape plus
        // Card2 then destroys both to make L2Cola. The bag is unchanged right after the tap and
        // shows Coin and Cola one second later.
        Game.m_LevelNow.m_Combinations = new[]
        {
            new CombinationInfo { m_ItemName = new[] { "L15Card1", "L15Card2" }, m_Destroy = new[] { true, false }, m_CombinationItemName = "L2Tape" },
            new CombinationInfo { m_ItemName = new[] { "L2Tape", "L15Card2" }, m_Destroy = new[] { true, true }, m_CombinationItemName = "L2Cola" },
        };
        Play("tap GetL15Card2");
        Assert.Equal(new[] { "L15Card1", "L15Card2", "L15Coin" }, Items());
        Play("wait 1");
        Assert.Equal(new[] { "L15Coin", "L2Cola" }, Items());
        Assert.True(Item("L2Cola").m_Icon.enabled);
    }

    [Fact]
    public void OperationGetSet_AsksForItsItemDeclinesItemlessDragsAndPassesADeclinedTapDown()
    {
        Level1 level = (Level1)StartLevel(1);
        // Tapping SetL1Cloth with no item changes nothing. With the wet cloth selected, the tap
        // shows role 0 and leaves the loading background click-through.
        Play("tap SetL1Cloth", "tap GetL1WetCloth", "wait 1", "item L1WetCloth tap", "tap SetL1Cloth");
        Assert.False(UIRoot.Instance.m_LoadingBG.raycastTarget);
        Assert.True(level.m_Roles[0].activeSelf);

        // Dropping the item on CloseTV, which needs no item, still opens the TV and ends the drag.
        Play("item L1WetCloth drag", "drop CloseTV", "wait 0.1");
        Assert.True(level.m_TVOpen.enabled);
        Assert.False(Bag.m_IsDragItemNow);

        // Giving both targets the same rectangle makes one tap hit both, so a declined tap has to
        // reach the target beneath.
        foreach (string name in new[] { "CloseTV", "SetL1Cloth" })
        {
            RectTransform rect = (RectTransform)Engine.FindActive(name).transform;
            rect.sizeDelta = new Vector2(200, 200);
            rect.anchoredPosition = new Vector2(300, 100);
        }
        // Expected result: the TV closes, role 0 stays hidden, and Result reads -1 six seconds
        // later.
        Play("item L1WetCloth tap", "tap SetL1Cloth");
        Assert.False(level.m_TVOpen.enabled);
        Assert.False(level.m_Roles[0].activeSelf);
        Play("wait 6");
        Assert.Equal(-1, Result());
    }

    [Fact]
    public void WindowHint_RatingUnlocksThenAdsThenThePurchasedFlagUnlocksEveryPage()
    {
        Save(AppConst.KeyLevelNow, "6");
        Save(AppConst.KeyTipAD, "True");
        Reboot();
        RewardBasedVideoAd video = AdManager.Instance.m_RewardVideo;
        int shown = video.ShowCount;
        Play("call Window_Game Btn_Help");
        Assert.True(IsOpen(WindowName.Window_CW));
        Assert.Equal(Lang(LanguageID.TxtAppraise), Dialog.m_CWContent.text);
        Assert.True(Dialog.m_BtnNoGo.activeSelf);
        // Declining the rating neither unlocks hint page 0 nor leaves time paused.
        Play("call Window_CW Btn_CWNo");
        Assert.Equal(string.Empty, Saved("L6H0"));
        Assert.Equal(1f, Time.timeScale);

        // Accepting opens the rating link and saves the flag at once, but page 0 unlocks only
        // after about a second, without any video.
        Play("call Window_Game Btn_Help", "call Window_CW Btn_CWYes");
        Assert.Equal(AppConst.LikeUrl, LastUrl);
        Assert.Equal("True", Saved(AppConst.KeyAppraise));
        Assert.Equal(string.Empty, Saved("L6H0"));
        Play("wait 1.1");
        Assert.Equal("True", Saved("L6H0"));
        Assert.Equal("L6H0", Hint.m_HintText.text);
        Assert.True(Hint.m_WatchADSign.enabled);
        Assert.Equal(shown, video.ShowCount);

        // Moving to page 1 shows one rewarded video and unlocks that page.
        Play("call Window_Hint Btn_NextPrev 1");
        Assert.Equal(shown + 1, video.ShowCount);
        Assert.Equal("True", Saved("L6H1"));
        Assert.Equal("L6H1", Hint.m_HintText.text);

        // The finally block resets the purchase switch even if a step throws.
        try
        {
            UnityPurchasing.ApprovePurchases = true;
            Play("call Window_Game Btn_Store", "call Window_Store Btn_Purchase 0", "call Window_Store OnClose");
        }
        finally
        {
            UnityPurchasing.ApprovePurchases = false;
        }
        Assert.Equal("True", Saved(AppConst.KeyGetHint));
        // With the purchase flag saved, pages 2 and 3 open without ads and without saving their
        // keys. On the last page the next button is off.
        Play("call Window_Hint Btn_NextPrev 1");
        Assert.Equal("L6H2", Hint.m_HintText.text);
        Assert.False(Hint.m_WatchADSign.enabled);
        Play("call Window_Hint Btn_NextPrev 1");
        Assert.Equal("L6H3", Hint.m_HintText.text);
        Assert.False(Hint.m_NextPrevs[0].enabled);
        Assert.Equal(shown + 1, video.ShowCount);
        Assert.Equal(string.Empty, Saved("L6H3"));
    }

    [Fact]
    public void AdManager_FailedLoadsRetryAfter3Then6Then12SecondsAndASuccessResetsTheDelay()
    {
        int paid = 0;
        // With no fill, the reward callback is expected to run within 0.02 s even though no ad
        // plays.
        MobileAds.NoFill = true;
        AdManager.Instance.ShowRewardAd(() => paid++);
        Play("wait 0.02");
        Assert.Equal(1, paid);
        RewardBasedVideoAd video = AdManager.Instance.m_RewardVideo;
        // Retry trace: loads fail at about 0, 3 and 9 s, with the delay doubling 3, 6, 12. Fill
        // returns near 10 s, so the next try comes near 21 s: not loaded at 20.5 s, loaded at 21.5
        // s.
        Play("wait 10");
        MobileAds.NoFill = false;
        Play("wait 10.5");
        Assert.False(video.IsLoaded());
        Play("wait 1");
        Assert.True(video.IsLoaded());

        // After a success the delay is back to 3 s, so the ad is loaded again by about 3.5 s.
        MobileAds.NoFill = true;
        AdManager.Instance.ShowRewardAd(() => paid++);
        Play("wait 1");
        Assert.Equal(2, paid);
        MobileAds.NoFill = false;
        Assert.False(video.IsLoaded());
        Play("wait 2.5");
        Assert.True(video.IsLoaded());
    }

    [Fact]
    public void AdManager_OfflineBlocksPlayOnlyOnceTheSavedLevelIsAbove2()
    {
        StartLevel(2);
        // With the saved level at 2, going offline shows no dialog. At 3, the lack-of-network
        // dialog opens and keeps reopening on Yes until the game is back online.
        Play("offline", "wait 0.1");
        Assert.False(IsOpen(WindowName.Window_CW));

        Save(AppConst.KeyLevelNow, "3");
        Play("wait 0.05");
        Assert.True(IsOpen(WindowName.Window_CW));
        Assert.Equal(Lang(LanguageID.TxtLackNet), Dialog.m_CWContent.text);
        Play("call Window_CW Btn_CWYes", "wait 0.05");
        Assert.True(IsOpen(WindowName.Window_CW));
        Play("online", "call Window_CW Btn_CWYes", "wait 0.1");
        Assert.False(IsOpen(WindowName.Window_CW));
    }

    [Fact]
    public void CoroutineManager_AKeyReplacesOrCancelsItsTaskAndRepeatRunsItsCount()
    {
        CoroutineManager co = CoroutineManager.Instance;
        string ran = string.Empty;
        // The second delay under key "k" replaces the first, so only "b" runs. "gone" is cancelled
        // before it fires, and both frame delays run first, giving "deb".
        co.DelayTime(1f, () => ran += "a", "k");
        co.DelayTime(1f, () => ran += "b", "k");
        co.DelayRealTime(0.5f, () => ran += "c", "gone");
        co.Remove("gone");
        co.DelayFrame(() => ran += "d");
        co.DelayFrame(() => ran += "e");
        Play("wait 1.1");
        Assert.Equal("deb", ran);

        int first = 0, second = 0, firstDone = 0, secondDone = 0, none = 0;
        // The shared key "r" lets the second Repeat replace the first after one call, without its
        // completion callback. The second runs twice, then completes. A count of 0 runs no action
        // but still completes, adding "f".
        co.Repeat(0.5f, 3, () => first++, () => firstDone++, "r");
        co.Repeat(0.5f, 2, () => second++, () => secondDone++, "r");
        co.Repeat(0.5f, 0, () => none++, () => ran += "f");
        Play("wait 2");
        Assert.Equal(1, first);
        Assert.Equal(0, firstDone);
        Assert.Equal(2, second);
        Assert.Equal(1, secondDone);
        Assert.Equal(0, none);
        Assert.Equal("debf", ran);
    }

    [Fact]
    public void SaveData_AnEmptyMissingOrCorruptSaveStartsFresh()
    {
        // An empty file, non-Base64 text and a missing file must each boot to the game window. An
        // empty or missing file starts at index 0 with L1H4 saved, and a missing file is written
        // again.
        string file = Path.Combine(m_SaveFolder, AppConst.GameGlobalFile);
        File.WriteAllText(file, string.Empty);
        Reboot();
        Assert.True(IsOpen(WindowName.Window_Game));
        Assert.Equal(0, Game.m_LevelIndex);
        Assert.Equal("True", Saved("L1H4"));

        File.WriteAllText(file, "{not Base64}");
        Reboot();
        Assert.True(IsOpen(WindowName.Window_Game));

        File.Delete(file);
        Reboot();
        Assert.True(IsOpen(WindowName.Window_Game));
        Assert.Equal(0, Game.m_LevelIndex);
        Assert.True(File.Exists(file));
    }

    [Fact]
    public void UIRoot_LongScreensShiftBy75AndTheCanvasMatchesTheAxisThatScalesLeast()
    {
        try
        {
            // 1080x2340 trace: the width scale is 1 and the height scale is 2340/1920. The canvas
            // matches width (0), keeps the screen size, and shifts the top bar down and the bag
            // panels up by 75.
            Screen.width = 1080;
            Screen.height = 2340;
            Reboot();
            UIRoot root = UIRoot.Instance;
            Assert.Equal(75f, root.m_UpPos);
            Assert.Equal(0f, root.GetComponent<CanvasScaler>().matchWidthOrHeight);
            Assert.Equal(new Vector2(1080, 2340), root.m_FullScreenSize);
            Assert.Equal(new Vector2(1080, 2340), root.m_WindowPanels[0].sizeDelta);
            Assert.Equal(1f, root.m_AdScale);
            Play("wait 1");
            Assert.Equal(-75f, Game.m_UITopTrans.anchoredPosition.y, 1);
            StartLevel(1);
            Play("wait 1");
            Assert.Equal(75f, Bag.m_FullScreenSizeTrans[0].anchoredPosition.y, 1);
            Assert.Equal(new Vector2(1080, 2340), Bag.m_FullScreenSizeTrans[0].sizeDelta);

            // 1536x2048 trace: the width scale, about 1.42, exceeds the height scale, about 1.07.
            // The canvas matches height (1) at 1536/1.0667 by 1920, which is 1440x1920, with ad
            // scale 2048/1920 and no shift.
            Screen.width = 1536;
            Screen.height = 2048;
            Reboot();
            root = UIRoot.Instance;
            Assert.Equal(0f, root.m_UpPos);
            Assert.Equal(1f, root.GetComponent<CanvasScaler>().matchWidthOrHeight);
            Assert.Equal(1440f, root.m_FullScreenSize.x, 1);
            Assert.Equal(1920f, root.m_FullScreenSize.y, 1);
            Assert.Equal(2048f / 1920f, root.m_AdScale, 3);
            Play("wait 1");
            Assert.Equal(0f, Game.m_UITopTrans.anchoredPosition.y, 1);
        }
        finally
        {
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }

    [Fact]
    public void WindowGame_PagesStopOnePastTheFurthestLevelWhichIsTheMoreGamesPage()
    {
        // The saved level 2 is page index 2, labelled Level 3. Button [1] steps back and [0] steps
        // forward.
        Save(AppConst.KeyLevelNow, "2");
        Reboot();
        Assert.Equal(2, Game.m_LevelIndex);
        Play("call Window_Game Btn_NextPrev -2");
        Assert.False(Game.m_NextPrevs[1].enabled);
        Assert.True(Game.m_NextPrevs[0].enabled);
        Assert.Equal("Level 1", Game.m_LevelNameText.text);
        Play("call Window_Game Btn_NextPrev 2");
        Assert.True(Game.m_NextPrevs[0].enabled);
        Assert.Equal("Level 3", Game.m_LevelNameText.text);
        // One page past the furthest level is more-games: forward is off, Start opens the
        // more-games link without a level, and Help opens nothing.
        Play("call Window_Game Btn_NextPrev 1");
        Assert.False(Game.m_NextPrevs[0].enabled);
        Assert.True(Game.m_NextPrevs[1].enabled);
        Assert.Equal(Lang(LanguageID.GameMoreGame).Replace("\\n", "\n"), Game.m_LevelNameText.text);
        Play("call Window_Game Btn_Start", "call Window_Game Btn_Help");
        Assert.Equal(AppConst.MoreGameUrl, LastUrl);
        Assert.Null(Game.m_LevelNow);
        Assert.False(IsOpen(WindowName.Window_Hint));
        Assert.False(IsOpen(WindowName.Window_CW));
    }
}
