/*
 * Checks the game's jobs end to end, one behaviour per test: each test boots through GameTest into
 * a fresh save folder, drives the game with Player commands through Play and Run, and reads the
 * outcome from window fields, saved keys, the lines printed by show and the recorded phone calls.
 * Several steps depend on timing: a wait command lets time pass, so many assertions sit just
 * before or just after a delay runs out. Static state such as Time.timeScale, the current culture,
 * UnityPurchasing.Prices and ApprovePurchases outlives a test, so the tests that change it set it
 * back at their end or in a finally block.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One short test per job of JOBS.md (levels and their pops are tested elsewhere).</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// The dot and the parenthesis stop a name such as Share from matching a longer method name; it
    /// checks that such a call is on record, not that the last step made it.
    /// </summary>
    private bool PhoneCalled(string method) => AndroidJavaObject.Calls.Any(c => c.Contains("." + method + "("));

    /// <summary>Level 1 won: TV off, the wet cloth fetched, selected and used.</summary>
    private void WinLevel1()
    {
        // The wait 1 lets the item finish flying into the bag before it can be selected (Job05
        // shows the icon is off until then), and the wait 4 lets the success result appear.
        Play("tap CloseTV", "tap GetL1WetCloth", "wait 1", "item L1WetCloth tap", "tap SetL1WetCloth", "wait 4");
    }

    [Fact]
    public void Job01_StartOpensTheMenuOnTheFurthestUnlockedLevelWithMusic()
    {
        Assert.True(IsOpen(WindowName.Window_Game));
        // The menu index is zero-based and its label one-based: index 0 reads Level 1, and after
        // the reboot below index 4 reads Level 5.
        Assert.Equal(0, Game.m_LevelIndex);
        Assert.Equal("Level 1", Game.m_LevelNameText.text);
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
        Assert.Equal(SoundName.bgm_main.ToString(), SoundManager.Instance.m_ASBGM.clip.name);
        // A fresh save already holds L1H4 as True; L<level>H<page> is the key form that Job08 sees
        // set when a hint page is unlocked.
        Assert.Equal("True", Saved("L1H4"));
        Assert.NotNull(UIRoot.Instance);
        Assert.NotNull(AdManager.Instance.m_RewardVideo);

        // The saved value 4 must open the menu at index 4 after the reboot; Job02 shows the index
        // stops at 25 when the value is 26.
        Save(AppConst.KeyLevelNow, "4");
        Reboot();
        Assert.True(IsOpen(WindowName.Window_Game));
        Assert.Equal(4, Game.m_LevelIndex);
        Assert.Equal("Level 5", Game.m_LevelNameText.text);
    }

    [Fact]
    public void Job02_MenuButtonsOpenTheirWindowsAndAddresses()
    {
        // Each address is checked right after its own call, because LastUrl holds only the latest
        // opened URL.
        Play("call Window_Game Btn_Like");
        Assert.Equal(AppConst.LikeUrl, LastUrl);
        Play("call Window_Game Btn_MoreGame");
        Assert.Equal(AppConst.MoreGameUrl, LastUrl);

        Play("call Window_Game Btn_Share");
        Assert.True(PhoneCalled("Share"));
        Assert.True(File.Exists(Path.Combine(m_SaveFolder, "ScreenShot.jpg")));

        Play("call Window_Game Btn_Setting");
        Assert.True(IsOpen(WindowName.Window_Setting));
        Play("call Window_Setting OnClose", "call Window_Game Btn_Store");
        Assert.True(IsOpen(WindowName.Window_Store));
        Play("call Window_Store OnClose", "call Window_Game Btn_Help");
        Assert.True(IsOpen(WindowName.Window_Hint));
        Assert.Equal("L0H0", Window<Window_Hint>(WindowName.Window_Hint).m_HintText.text);
        // Achievement 0 is not earned on a fresh save, so its button must open no window and only
        // float the GameLackAchieve text.
        Play("call Window_Hint OnClose", "call Window_Game Btn_Achievement 0");
        Assert.False(IsOpen(WindowName.Window_Achievement));
        Assert.Equal(Lang(LanguageID.GameLackAchieve), UIRoot.Instance.m_FloatText.text);

        // Every level won: the menu opens on the last level, the page after it shows more games,
        // and Help there opens nothing.
        Save(AppConst.KeyLevelNow, "26");
        Reboot();
        // A saved 26 is past the last level, so the menu stops at index 25; m_NextPrevs[0] stays
        // enabled because one more page follows it.
        Assert.Equal(25, Game.m_LevelIndex);
        Assert.Equal("Level 26", Game.m_LevelNameText.text);
        Assert.True(Game.m_NextPrevs[0].enabled);
        // Stepping once more reaches the more-games page: its forward arrow turns off, the name
        // text shows the GameMoreGame string with each escaped \n turned into a line break, and
        // Help there opens no hint.
        Play("call Window_Game Btn_NextPrev 1", "call Window_Game Btn_Help");
        Assert.False(Game.m_NextPrevs[0].enabled);
        Assert.Equal(Lang(LanguageID.GameMoreGame).Replace("\\n", "\n"), Game.m_LevelNameText.text);
        Assert.False(IsOpen(WindowName.Window_Hint));
    }

    [Fact]
    public void Job04_ArrowsPanBetweenTheOpenRooms()
    {
        // Level 6 opens on room 2; m_LevelNextPrevs[1] steps toward lower rooms and [0] toward
        // higher ones, so in room 2 only [1] is on.
        LevelBase level = StartLevel(6);
        Assert.Equal(2, level.m_RoomIndex);
        Assert.True(Game.m_LevelNextPrevs[1].enabled);
        Assert.False(Game.m_LevelNextPrevs[0].enabled);
        Assert.Equal(0f, level.m_Trans.anchoredPosition.x);

        // Each step to a lower room adds 750 to the level's x once the 0.5 s pan is over, traced
        // as room 2 at 0, room 1 at 750 and room 0 at 1500; the last argument of Assert.Equal
        // rounds both values to one decimal.
        Play("call Window_Game Btn_LevelNextPrev -1", "wait 0.5");
        Assert.Equal(1, level.m_RoomIndex);
        Assert.Equal(750f, level.m_Trans.anchoredPosition.x, 1);
        Play("call Window_Game Btn_LevelNextPrev -1", "wait 0.5");
        Assert.Equal(1500f, level.m_Trans.anchoredPosition.x, 1);
        // In room 0 the lower-room arrow turns off and the other turns on; one step back returns x
        // to 750.
        Assert.False(Game.m_LevelNextPrevs[1].enabled);
        Assert.True(Game.m_LevelNextPrevs[0].enabled);
        Play("call Window_Game Btn_LevelNextPrev 1", "wait 0.5");
        Assert.Equal(1, level.m_RoomIndex);
        Assert.Equal(750f, level.m_Trans.anchoredPosition.x, 1);
    }

    [Fact]
    public void Job05_AnItemFliesIntoTheBagAndIsDraggedOntoAHotspot()
    {
        StartLevel(1);
        Play("tap CloseTV", "tap GetL1WetCloth");
        // Single fails unless exactly one BagItem holds item info after the tap, so this also
        // proves no other slot was filled.
        BagItem item = Engine.Objects.Select(o => o.GetComponent<BagItem>()).Single(i => i != null && i.m_Info != null);
        Assert.Equal("L1WetCloth", item.m_Info.m_ItemName);
        // The icon stays off while the item flies in, which the wait 1 covers.
        Assert.False(item.m_Icon.enabled);
        Play("wait 1");
        Assert.True(item.m_Icon.enabled);

        Play("item L1WetCloth drag");
        Assert.True(Bag.m_IsDragItemNow);
        // While dragged, the bag slot's own object is hidden; the drop on SetL1WetCloth ends the
        // drag and uses the item up.
        Assert.False(item.gameObject.activeSelf);
        Play("drop SetL1WetCloth");
        Assert.False(Bag.m_IsDragItemNow);
        Assert.False(Bag.HasItem("L1WetCloth"));
        // Using the wet cloth is enough to win level 1, so after wait 4 the success panel shows
        // and level 2 is saved as the next.
        Play("wait 4");
        Assert.Equal(1, Result());
        Assert.Equal("2", Saved(AppConst.KeyLevelNow));
    }

    [Fact]
    public void Job06_AHotspotAppliesItsChangesAndSendsItsOperation()
    {
        Level1 level = (Level1)StartLevel(1);
        // m_SetpNow on CloseTV's OperationGetSet is set to 0 before the tap, which must then turn
        // the TV image off, move the level's m_StepNow to 1 and call the phone's Shake.
        Engine.FindActive("CloseTV").GetComponent<OperationGetSet>().m_SetpNow = 0;
        Play("tap CloseTV");
        Assert.False(level.m_TVOpen.enabled);
        Assert.Equal(1, level.m_StepNow);
        Assert.True(PhoneCalled("Shake"));

        // A thing taken leaves the scene; a used item leaves the bag and the selection.
        Run("tap GetL1WetCloth; wait 1; refuse GetL1WetCloth; item L1WetCloth tap; tap SetL1WetCloth");
        // After the use the bag caption must be empty as well as the selection.
        Assert.False(Bag.HasItem("L1WetCloth"));
        Assert.Null(Bag.m_SelectedItem);
        Assert.Equal(string.Empty, Bag.m_BagText.text);
    }

    [Fact]
    public void Job07_ResultWindowShowsThePanelAndItsButtonsWork()
    {
        StartLevel(1);
        WinLevel1();
        Assert.Equal(1, Result());
        // The success result freezes the game: timeScale is 0 while it shows.
        Assert.Equal(0f, Time.timeScale);
        Window_Result result = Window<Window_Result>(WindowName.Window_Result);
        Assert.True(result.m_NextGo.activeSelf);
        Play("wait 2");
        // The praise row is the child with seven Text children, one letter each, and the other row
        // has six; Single fails if more than one row of either size exists.
        Transform[] roots = Enumerable.Range(0, result.transform.childCount).Select(i => result.transform.GetChild(i)).Where(t => t.childCount == 7 || t.childCount == 6).ToArray();
        Transform praise = roots.Single(t => t.childCount == 7);
        Assert.Equal("Success", string.Concat(Enumerable.Range(0, 7).Select(i => praise.GetChild(i).GetComponent<UnityEngine.UI.Text>().text)));
        // After wait 2 the last praise letter must sit at y 0 and the first letter of the
        // six-letter row at y 500.
        Assert.Equal(0f, ((RectTransform)praise.GetChild(6)).anchoredPosition.y, 1);
        Assert.Equal(500f, ((RectTransform)roots.Single(t => t.childCount == 6).GetChild(0)).anchoredPosition.y, 1);

        Play("call Window_Result Btn_Share");
        Assert.True(PhoneCalled("Share"));
        Play("call Window_Result Btn_GetHint");
        Assert.True(IsOpen(WindowName.Window_Hint));
        Play("call Window_Hint OnClose", "call Window_Result Btn_Next");
        Assert.Equal("L2", Game.m_LevelNow.m_LevelName);
        Assert.False(IsOpen(WindowName.Window_Result));

        // Level 2 is left untouched for 32 seconds and must end in failure; the text printed by
        // show must not name Next, since a failure offers no next level.
        Play("wait 32");
        Assert.Equal(0, Result());
        int shown = Output.Length;
        Play("show");
        Assert.DoesNotContain("Next", Output.Substring(shown));
        // Restart replays the same level, clears the result and lets time run again.
        Play("call Window_Result Btn_Restart");
        Assert.Equal(-1, Result());
        Assert.Equal("L2", Game.m_LevelNow.m_LevelName);
        Assert.Equal(1f, Time.timeScale);

        Play("wait 32");
        Assert.Equal(0, Result());
        // Btn_Other leaves the level for the main menu and closes the bag.
        Play("call Window_Result Btn_Other");
        Assert.Null(Game.m_LevelNow);
        Assert.True(Game.m_MainBG.activeSelf);
        Assert.False(IsOpen(WindowName.Window_Bag));

        // Level 25 is the last, so m_NextGo must also be off on its failure panel.
        StartLevel(25);
        Play("wait 32");
        Assert.Equal(0, Result());
        Assert.False(result.m_NextGo.activeSelf);
    }

    [Fact]
    public void Job08_HintPagesFollowTheStepsAndALockedPageIsUnlockedByAnAd()
    {
        StartLevel(1);
        Play("call Window_Game Btn_Help");
        Window_Hint hint = Window<Window_Hint>(WindowName.Window_Hint);
        Assert.True(IsOpen(WindowName.Window_Hint));
        // Page 0 of level 1 opens without an ad and freezes time; on the first page only the
        // forward arrow m_NextPrevs[0] is on, and the watch-ad mark is off.
        Assert.Equal("L1H0", hint.m_HintText.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(hint.m_NextPrevs[1].enabled);
        Assert.True(hint.m_NextPrevs[0].enabled);
        Assert.False(hint.m_WatchADSign.enabled);
        Play("call Window_Hint Btn_NextPrev 1");
        Assert.Equal("L1H1", hint.m_HintText.text);
        Assert.True(hint.m_NextPrevs[1].enabled);
        Play("call Window_Hint OnClose");
        Assert.Equal(1f, Time.timeScale);

        // Level 2's first hint page is locked, so Help must ask in the confirm window to watch an
        // ad and open no hint yet.
        StartLevel(2);
        Play("call Window_Game Btn_Help");
        Assert.False(IsOpen(WindowName.Window_Hint));
        Assert.True(IsOpen(WindowName.Window_CW));
        Assert.Equal(Lang(LanguageID.TxtWatchAD), Dialog.m_CWContent.text);
        // ShowCount is read first so that exactly one more reward video is required; wait 0.1 lets
        // the reward arrive, which must save L2H0 and KeyTipAD and open the hint on that page.
        int shown = AdManager.Instance.m_RewardVideo.ShowCount;
        Play("call Window_CW Btn_CWYes", "wait 0.1");
        Assert.Equal(shown + 1, AdManager.Instance.m_RewardVideo.ShowCount);
        Assert.Equal("True", Saved("L2H0"));
        Assert.Equal("True", Saved(AppConst.KeyTipAD));
        Assert.True(IsOpen(WindowName.Window_Hint));
        Assert.Equal("L2H0", hint.m_HintText.text);
    }

    [Fact]
    public void Job09_SettingsToggleAndSaveVibrationMusicAndSound()
    {
        Play("call Window_Game Btn_Setting");
        Window_Setting setting = Window<Window_Setting>(WindowName.Window_Setting);
        // m_GameShowGo is off when the settings open from the menu and on when they open inside a
        // level, as checked further down.
        Assert.False(setting.m_GameShowGo.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // No m_Close image shows at first; after vibration, music and sound are each toggled once,
        // all of them show.
        Assert.False(setting.m_Close[0].enabled);
        Play("call Window_Setting Btn_Shake", "call Window_Setting Btn_SoundBGM", "call Window_Setting Btn_SoundEffect");
        // Switched-off settings save vibration as False and both volumes as 0; turning them back
        // on below saves 1 and True.
        Assert.Equal("False", Saved(AppConst.KeyShake));
        Assert.Equal("0", Saved(AppConst.KeySoundBGM));
        Assert.Equal("0", Saved(AppConst.KeySoundEffect));
        Assert.True(setting.m_Close.All(c => c.enabled));
        Play("call Window_Setting OnClose");
        Assert.Equal(1f, Time.timeScale);

        // After the reboot the saved zeros must reach the sound manager, so show prints both
        // volumes as 0, and the close images must still be on.
        Reboot();
        Assert.StartsWith("music bgm_main playing at volume 0, effects at volume 0,", Shown("sound"));
        Play("call Window_Game Btn_Setting");
        setting = Window<Window_Setting>(WindowName.Window_Setting);
        Assert.True(setting.m_Close.All(c => c.enabled));
        Play("call Window_Setting Btn_SoundBGM", "call Window_Setting Btn_Shake");
        Assert.Equal("1", Saved(AppConst.KeySoundBGM));
        Assert.Equal("True", Saved(AppConst.KeyShake));
        Assert.True(PhoneCalled("Shake"));
        Play("call Window_Setting OnClose");

        StartLevel(1);
        Play("call Window_Game Btn_Setting");
        Assert.True(setting.m_GameShowGo.activeSelf);
        Play("call Window_Setting Btn_Share");
        // Share from the settings must leave the settings window open.
        Assert.True(setting.gameObject.activeSelf);
        Assert.True(PhoneCalled("Share"));
        // Restart must build a new level object, so NotSame against the old one proves the level
        // was rebuilt, not reset in place.
        LevelBase before = Game.m_LevelNow;
        Play("call Window_Setting Btn_Restart");
        Assert.NotSame(before, Game.m_LevelNow);
        Assert.Equal("L1", Game.m_LevelNow.m_LevelName);
        Assert.Equal(1f, Time.timeScale);
        // Home must leave the level and close the settings.
        Play("call Window_Game Btn_Setting", "call Window_Setting Btn_Home");
        Assert.Null(Game.m_LevelNow);
        Assert.False(IsOpen(WindowName.Window_Setting));
    }

    [Fact]
    public void Job10_StoreShowsPricesRefusesUnpaidPurchasesAndFailsRestore()
    {
        // Prices and ApprovePurchases are static and survive the test, so the finally block clears
        // them for later tests.
        try
        {
            // The price is set before the reboot so that UnityPurchasing.Initialize, which reads
            // Prices, runs again with it; the second product is not listed and shows DefaultPrice.
            UnityPurchasing.Prices[ProductName.donthomework_getallhints.ToString()] = "$4.99";
            Reboot();
            Play("call Window_Game Btn_Store");
            Window_Store store = Window<Window_Store>(WindowName.Window_Store);
            Assert.Equal(Lang(LanguageID.BtnGetHint) + " <color=orange> $4.99</color>", store.m_LnaguageTexts[0].text);
            Assert.Equal(Lang(LanguageID.BtnRemoveAD) + " <color=orange> " + UnityPurchasing.DefaultPrice + "</color>", store.m_LnaguageTexts[1].text);

            // Without approval every purchase is declined as unpaid, so the hint product's key
            // must stay empty.
            Play("call Window_Store Btn_Purchase 0");
            Assert.Equal(string.Empty, Saved(AppConst.KeyGetHint));
            // A restore always answers false, which must float TxtRestoreFailed.
            Play("call Window_Store Btn_RestorePurchase");
            Assert.Equal(Lang(LanguageID.TxtRestoreFailed), UIRoot.Instance.m_FloatText.text);

            // With approval the purchase reaches ProcessPurchase: product 1 must save KeyRemoveAD
            // and float its button text.
            UnityPurchasing.ApprovePurchases = true;
            Play("call Window_Store Btn_Purchase 1");
            Assert.Equal("True", Saved(AppConst.KeyRemoveAD));
            Assert.Equal(Lang(LanguageID.BtnRemoveAD), UIRoot.Instance.m_FloatText.text);
        }
        finally
        {
            UnityPurchasing.ApprovePurchases = false;
            UnityPurchasing.Prices.Clear();
        }
    }

    [Fact]
    public void Job11_AnAchievementAnimatesItsIconAndItsWindowShowsItsTitle()
    {
        StartLevel(1);
        // Using the dry cloth in level 1 earns achievement 1 at once, saved as L1A1, while
        // achievement 0 stays off.
        Play("tap GetL1Cloth", "wait 1", "item L1Cloth tap", "tap SetL1Cloth");
        Assert.Equal("True", Saved("L1A1"));
        Assert.True(Game.m_Achievements[1].enabled);
        Assert.False(Game.m_Achievements[0].enabled);
        // The icon starts below full size, reaches scale 1 within wait 1 (to two decimals), and
        // then its UIShiny effect plays.
        Assert.True(Game.m_Achievements[1].rectTransform.localScale.x < 1f);
        Play("wait 1");
        Assert.Equal(1f, Game.m_Achievements[1].rectTransform.localScale.x, 2);
        Assert.True(Game.m_Achievements[1].GetComponent<Coffee.UIExtensions.UIShiny>().IsPlaying);

        // Btn_Other on the result window returns to the menu, where the earned icon must still
        // show.
        Play("wait 5", "call Window_Result Btn_Other");
        Assert.True(Game.m_Achievements[1].enabled);
        Play("call Window_Game Btn_Achievement 1");
        Assert.True(IsOpen(WindowName.Window_Achievement));
        Window_Achievement window = Window<Window_Achievement>(WindowName.Window_Achievement);
        // The window must show the GameAchieve text followed by the key, use the sprite named by
        // that key, and freeze time.
        Assert.Equal(Lang(LanguageID.GameAchieve) + "L1A1", window.m_AchievementText.text);
        Assert.Equal("L1A1", window.m_Achievement.sprite.name);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Job12_PauseMutesFreezesAndAfterTheGraceOpensThePauseWindow()
    {
        StartLevel(1);
        // A pause right after the level starts must only freeze time and mute; the pause window
        // must not open yet.
        Play("pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.EndsWith(", muted", Shown("sound"));
        Assert.False(IsOpen(WindowName.Window_Pause));
        Play("resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.EndsWith("not muted", Shown("sound"));

        // After wait 5 the same pause must also open Window_Pause with a medium rectangle banner.
        Play("wait 5", "pause");
        Assert.True(IsOpen(WindowName.Window_Pause));
        Assert.Equal("medium rectangle shown", Shown("banner"));
        // Resume unmutes, but time stays frozen while the pause window is open; closing it
        // restarts time and removes the banner, so show prints no banner line and Shown returns
        // null.
        Play("resume");
        Assert.EndsWith("not muted", Shown("sound"));
        Assert.Equal(0f, Time.timeScale);
        Play("call Window_Pause OnClose");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Shown("banner"));
    }

    [Fact]
    public void Job13_InterstitialsAre300SecondsApartAndAnAdWithNoFillShowsLackAdUntilTheRetriedLoadPaysTheReward()
    {
        StartLevel(1);
        // No interstitial shows at the first level start; after 300 seconds on the menu the next
        // start shows one, and 200 seconds later, short of the next 300, none more shows.
        Assert.StartsWith("AdMob 0 interstitial(s)", Shown("ads shown"));
        Play("call Window_Game BackMain", "wait 300");
        StartLevel(1);
        Assert.StartsWith("AdMob 1 interstitial(s)", Shown("ads shown"));
        Play("call Window_Game BackMain", "wait 200");
        StartLevel(2);
        Assert.StartsWith("AdMob 1 interstitial(s), 0 reward video(s)", Shown("ads shown"));

        // KeyTipAD and KeyAppraise are preset to True; Job08 shows KeyTipAD becomes True after a
        // first reward video.
        Save(AppConst.KeyTipAD, "True");
        Save(AppConst.KeyAppraise, "True");
        StartLevel(6);
        // After nofill the first page of level 6 must still play a reward video and save L6H0, and
        // then no reward video is loaded.
        Play("nofill", "call Window_Game Btn_Help");
        Assert.StartsWith("AdMob 1 interstitial(s), 1 reward video(s)", Shown("ads shown"));
        Assert.Equal("True", Saved("L6H0"));
        Assert.False(AdManager.Instance.m_RewardVideo.IsLoaded());

        // The next locked page then finds no ad: the dialog must show TxtLackAD with no No button,
        // and L6H1 must stay unsaved.
        Play("call Window_Hint Btn_NextPrev 1");
        Assert.True(IsOpen(WindowName.Window_CW));
        Assert.Equal(Lang(LanguageID.TxtLackAD), Dialog.m_CWContent.text);
        Assert.False(Dialog.m_BtnNoGo.activeSelf);
        Assert.Equal(string.Empty, Saved("L6H1"));
        Play("call Window_CW Btn_CWYes");

        // fill lets ads load again and wait 3.5 covers the retried load, so the next try must play
        // a second AdMob reward video and open page 1; the Unity Ads counts stay at 0.
        Play("fill", "wait 3.5", "call Window_Game Btn_Help", "call Window_Hint Btn_NextPrev 1");
        Assert.Equal("AdMob 1 interstitial(s), 2 reward video(s); Unity Ads 0 interstitial(s), 0 reward video(s)", Shown("ads shown"));
        Assert.Equal("True", Saved("L6H1"));
        Assert.True(IsOpen(WindowName.Window_Hint));
        Assert.Equal("L6H1", Window<Window_Hint>(WindowName.Window_Hint).m_HintText.text);
    }

    [Fact]
    public void Job15_LanguageStartsFromTheSavedOneAndTheLanguageButtonCyclesAndSaves()
    {
        // A fresh save starts on language 1.
        Assert.Equal(1, LanguageManager.Instance.m_LanguageNow);
        Play("call Window_Game Btn_Setting");
        // The guide text is blanked first, so finding GameGuide there after the presses proves the
        // language change rewrote it.
        Game.m_LnaguageTexts[0].text = string.Empty;
        // Each press saves the next of seven languages, wrapping after 7: from 1, presses 1 to 7
        // save 2, 3, 4, 5, 6, 7, then 1, which is press % 7 + 1.
        for (int press = 1; press <= 7; press++)
        {
            Play("call Window_Setting Btn_Language");
            Assert.Equal((press % 7 + 1).ToString(), Saved(AppConst.KeyLanguage));
        }
        Assert.Equal(Lang(LanguageID.GameGuide), Game.m_LnaguageTexts[0].text);
        // Two more presses from 1 leave 3 saved, and the reboot must start on language 3 with the
        // level name still Level 1.
        Play("call Window_Setting Btn_Language", "call Window_Setting Btn_Language");
        Reboot();
        Assert.Equal(3, LanguageManager.Instance.m_LanguageNow);
        Assert.Equal("Level 1", Game.m_LevelNameText.text);
    }

    /// <summary>Also job 3's test of L6: the big marble's win unlocks L7, the normal marble's loss grants A1.</summary>
    [Fact]
    public void Job17_TheBigMarbleWinsAndTheNormalMarblePlaysOutWithCollisions()
    {
        StartLevel(6);
        // Taking the big marbles and starting opens Pop6Game with ball 4 in play instead of ball
        // 3, and the bag must swap the big marbles for the normal ones.
        Play("tap GetL6BigMarbles", "wait 1", "tap GameStart");
        Pop6Game pop = Game.GetPop<Pop6Game>("Pop6Game");
        Assert.True(pop.gameObject.activeInHierarchy);
        Assert.True(pop.m_Balls[4].gameObject.activeSelf);
        Assert.False(pop.m_Balls[3].gameObject.activeSelf);
        Assert.False(Bag.HasItem("L6BigMarbles"));
        Assert.True(Bag.HasItem("L6Marbles"));
        // The big marble's run must win within wait 8, granting A0 and A2 and saving 7 as the next
        // level.
        Play("call Pop6Game Btn_Go", "wait 8");
        Assert.Equal(1, Result());
        Assert.Equal("True", Saved("L6A0"));
        Assert.Equal("True", Saved("L6A2"));
        Assert.Equal("7", Saved(AppConst.KeyLevelNow));

        // After Restart no big marbles are taken, so ball 3 is in play and the normal marbles
        // leave the bag.
        Play("call Window_Result Btn_Restart", "tap GameStart");
        pop = Game.GetPop<Pop6Game>("Pop6Game");
        Assert.True(pop.m_Balls[3].gameObject.activeSelf);
        Assert.False(Bag.HasItem("L6Marbles"));
        // By wait 9.5 balls 0 and 3 must be gone with each side scoring 1; four more seconds bring
        // the failure, granting A1 and saving L6H3.
        Play("call Pop6Game Btn_Go", "wait 9.5");
        Assert.False(pop.m_Balls[0].gameObject.activeSelf);
        Assert.False(pop.m_Balls[3].gameObject.activeSelf);
        Assert.Equal("1", pop.m_Scores[0].text);
        Assert.Equal("1", pop.m_Scores[1].text);
        Play("wait 4");
        Assert.Equal(0, Result());
        Assert.Equal("True", Saved("L6A1"));
        Assert.Equal("True", Saved("L6H3"));
    }

    [Fact]
    public void Job19_TheConsoleCollectsLogsOpensOnAnErrorAndClearsClosesAndCollapses()
    {
        // The console is closed first, so its opening below can only come from the error; a plain
        // log must leave it closed.
        Play("gui Close");
        Assert.DoesNotContain("[Console]", GUI.Drawn);
        Debug.Log("plain line");
        Play("wait 0.1");
        Assert.DoesNotContain("[Console]", GUI.Drawn);
        // Asking for an unknown language key must log an error line that opens the console,
        // showing both that error and the earlier plain line.
        LanguageManager.Instance.GetLanguage("NoSuchKey");
        Play("wait 0.1");
        Assert.Contains("[Console]", GUI.Drawn);
        Assert.Contains(GUI.Drawn, l => l.StartsWith("ID = NoSuchKey Language Not Found"));
        Assert.Contains("plain line", GUI.Drawn);

        Debug.Log("twice");
        Debug.Log("twice");
        Play("wait 0.1");
        // Two identical logs show as two lines until Collapse merges them into one; Clear then
        // drops all lines but leaves the console open.
        Assert.Equal(2, GUI.Drawn.Count(l => l == "twice"));
        Play("gui Collapse");
        Assert.Equal(1, GUI.Drawn.Count(l => l == "twice"));
        Play("gui Clear");
        Assert.DoesNotContain("plain line", GUI.Drawn);
        Assert.DoesNotContain("twice", GUI.Drawn);
        Assert.Contains("[Console]", GUI.Drawn);
    }

    [Fact]
    public void Job20_TheShotButtonWritesAScreenshotIntoTheSaveFolder()
    {
        // The PNG count before the shot is the baseline, so exactly one new file must appear.
        int before = Directory.GetFiles(m_SaveFolder, "*.png").Length;
        Play("gui Shot");
        // The Shot button is hidden while the capture runs; the file must exist after 0.05 seconds
        // and the button must be back after a further 0.1.
        Assert.DoesNotContain("(Shot)", GUI.Drawn);
        Play("wait 0.05");
        Assert.Equal(before + 1, Directory.GetFiles(m_SaveFolder, "*.png").Length);
        Play("wait 0.1");
        Assert.Contains("(Shot)", GUI.Drawn);
    }

    [Fact]
    public void Job21_CoroutineManagerDelaysByFrameScaledAndRealTimeAndRepeats()
    {
        CoroutineManager co = CoroutineManager.Instance;
        int frame = 0, scaled = 0, real = 0, repeats = 0, finished = 0;
        // DelayFrame must not run until a frame passes, which the first wait supplies; Repeat runs
        // its action once straight away, so repeats is 1 before any wait.
        co.DelayFrame(() => frame++);
        co.DelayTime(1f, () => scaled++);
        co.DelayRealTime(1f, () => real++);
        co.Repeat(0.5f, 3, () => repeats++, () => finished++);
        Assert.Equal(0, frame);
        Assert.Equal(1, repeats);
        Play("wait 0.02");
        Assert.Equal(1, frame);
        // Traced in scaled time: 0.02 so far, plus 1.1 at scale 0.5 gives 0.57, so the 1 s scaled
        // delay has not fired, the 0.5 s repeat has fired a second time, and the real-time delay
        // has fired after 1.12 real seconds; back at scale 1, wait 1 reaches 1.57, firing the
        // scaled delay, the third and last repeat and then the finished callback.
        Time.timeScale = 0.5f;
        Play("wait 1.1");
        Assert.Equal(1, real);
        Assert.Equal(0, scaled);
        Assert.Equal(2, repeats);
        Time.timeScale = 1f;
        Play("wait 1");
        Assert.Equal(1, scaled);
        Assert.Equal(3, repeats);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void Job22_UIRootShowsLoadingFloatAndTopTextsClickEffectAndCapturesToShare()
    {
        UIRoot root = UIRoot.Instance;
        // ShowLoading must make the loading background catch taps and turn the sign; HideLoading
        // releases taps and leaves the background at alpha 0.
        root.ShowLoading();
        Assert.True(root.m_LoadingBG.raycastTarget);
        Assert.True(root.m_LoadingSign.enabled);
        Play("wait 0.5");
        Assert.NotEqual(0f, root.m_LoadingSign.rectTransform.rotation.eulerAngles.z);
        root.HideLoading();
        Assert.False(root.m_LoadingBG.raycastTarget);
        Assert.Equal(0f, root.m_LoadingBG.color.a);

        // Within 2.1 seconds the float text must rise to y 200 and fade to alpha 0.
        root.ShowFloat("hello");
        Assert.Equal("hello", root.m_FloatText.text);
        Play("wait 2.1");
        Assert.Equal(200f, root.m_FloatText.rectTransform.anchoredPosition.y, 1);
        Assert.Equal(0f, root.m_FloatText.color.a, 2);

        // Traced from the first call: top two arrives at 2 s, is still shown at 4 s, and both the
        // text and its background are off at 5.1 s.
        root.ShowTop("top one");
        Play("wait 2");
        root.ShowTop("top two");
        Play("wait 2");
        Assert.True(root.m_TopText.enabled);
        Assert.Equal("top two", root.m_TopText.text);
        Play("wait 1.1");
        Assert.False(root.m_TopText.enabled);
        Assert.False(root.m_TopBG.enabled);

        StartLevel(1);
        // The hotspot's world position is read before the tap, and the click effect must land at
        // its x.
        Vector3 target = Engine.FindActive("CloseTV").transform.position;
        Play("tap CloseTV");
        Assert.Equal(target.x, root.m_ClickEffectTrans.position.x, 1);

        bool shared = false;
        // CaptureShare shows the share image at once and calls back only after wait 0.02, after
        // which the image is hidden and ScreenShot.jpg is in the save folder.
        root.CaptureShare(() => shared = true);
        Assert.True(root.m_ShareImage.enabled);
        Assert.False(shared);
        Play("wait 0.02");
        Assert.True(shared);
        Assert.False(root.m_ShareImage.enabled);
        Assert.True(File.Exists(Path.Combine(m_SaveFolder, "ScreenShot.jpg")));
    }

    [Fact]
    public void Job23_WorldPosStayKeepsItsObjectWhereItStartedWhileTheRoomPans()
    {
        LevelBase level = StartLevel(6);
        // Passing false to SetParent keeps the given local values, so the sign sits at anchored
        // 100, 50 inside the level.
        GameObject sign = new GameObject("Sign", typeof(RectTransform), typeof(WorldPosStay));
        sign.transform.SetParent(level.transform, false);
        ((RectTransform)sign.transform).anchoredPosition = new Vector2(100, 50);
        // wait 0.1 lets a frame pass before the start position is read; after the level pans by
        // 750, the sign must keep its world x and y while its anchored x becomes 100 - 750 = -650,
        // undoing the pan.
        Play("wait 0.1");
        Vector3 start = sign.transform.position;
        Play("call Window_Game Btn_LevelNextPrev -1", "wait 0.5");
        Assert.Equal(750f, level.m_Trans.anchoredPosition.x, 1);
        Assert.Equal(start.x, sign.transform.position.x, 2);
        Assert.Equal(start.y, sign.transform.position.y, 2);
        Assert.Equal(100f - 750f, ((RectTransform)sign.transform).anchoredPosition.x, 1);
    }

    [Fact]
    public void Job24_SoundManagerPlaysMusicEffectsAndLoopsAtTheVolumesSet()
    {
        // On a fresh boot both volumes are 1 and nothing loops; a menu button must then play
        // effect_uiclick.
        Assert.Equal("music bgm_main playing at volume 1, effects at volume 1, looping none, last effect none, not muted", Shown("sound"));
        Play("call Window_Game Btn_Like");
        Assert.Contains("last effect effect_uiclick", Shown("sound"));

        StartLevel(1);
        // Level 1 loops effect_sp, and after the TV is closed nothing loops; the two volume
        // setters must show in the next show line.
        Assert.Contains("looping effect_sp", Shown("sound"));
        Play("tap CloseTV");
        SoundManager.Instance.SetVolumeBGM(0.25f);
        SoundManager.Instance.SetVolumeEffect(0.5f);
        Assert.StartsWith("music bgm_main playing at volume 0.25, effects at volume 0.5, looping none", Shown("sound"));

        // The saved volume reads the same on a phone that writes decimals with a comma.
        CultureInfo before = CultureInfo.CurrentCulture;
        // A clone of the invariant culture with the two separators swapped; the finally block
        // restores CurrentCulture so later tests parse numbers as before.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Reboot();
            Assert.Equal(0.25f, SoundManager.Instance.m_ASBGM.volume);
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }
}
