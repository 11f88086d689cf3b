using Xunit;

/// <summary>
/// Levels L13-L25 (job 3), the dial lock (job 16) and the mail pop (job 18): each level is won,
/// restarted from the result window and lost, as the player would play it.
/// </summary>
public class LevelTests13To25 : GameTest
{
    // GameTest.StartLevel presses Start on a menu that still holds the boot-time furthest level,
    // so Start opens the more-games address instead; a new run of the app opens the menu on n.
    private void Open(int n)
    {
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, n.ToString());
        Reboot();
        Play("call Window_Game Btn_Start");
        Assert.Equal("L" + n, Game.m_LevelNow.m_LevelName);
    }

    /// <summary>Picks the item up from its Get hotspot, selects it and taps the Set hotspot.</summary>
    private void Use(string item, string target = null)
    {
        Play("tap Get" + item, "wait 1", "item " + item + " tap", "tap Set" + (target ?? item));
    }

    /// <summary>The same with the item dragged out of the bag and released over the hotspot.</summary>
    private void Drag(string item)
    {
        Play("tap Get" + item, "wait 1", "item " + item + " drag", "drop Set" + item);
    }

    /// <summary>Success shows, the next level is unlocked, achievement 0 is granted, then Restart.</summary>
    private void Won(int n, string wait)
    {
        Play("wait " + wait);
        Assert.True(Result() == 1, "no success result:\n" + Output);
        Assert.Equal((n + 1).ToString(), Saved(AppConst.KeyLevelNow));
        Assert.Equal("True", Saved("L" + n + "A0"));
        Assert.Equal(n < 25, Window<Window_Result>(WindowName.Window_Result).m_NextGo.activeSelf);
        Play("call Window_Result Btn_Restart");
        Assert.Equal(-1, Result());
        Assert.Equal("L" + n, Game.m_LevelNow.m_LevelName);
    }

    /// <summary>Failure shows, the saved level stays where the win left it, and the achievement.</summary>
    private void Lost(int n, string wait, int achievement = -1)
    {
        Play("wait " + wait);
        Assert.True(Result() == 0, "no failure result:\n" + Output);
        Assert.Equal((n + 1).ToString(), Saved(AppConst.KeyLevelNow));
        if (achievement >= 0)
        {
            Assert.Equal("True", Saved("L" + n + "A" + achievement));
        }
    }

    private T Level<T>() where T : LevelBase => (T)Game.m_LevelNow;

    /// <summary>Turns each wheel of a fresh lock (0000) up to the code's digit.</summary>
    private void Dial(string code)
    {
        for (int wheel = 0; wheel < 4; wheel++)
        {
            for (int i = 0; i < code[wheel] - '0'; i++)
            {
                Play("call Pop16Lock Btn_ItemClick " + wheel);
            }
        }
    }

    private bool PopOpen(string name)
    {
        PopBase pop = Game.GetPop<PopBase>(name);
        return pop != null && pop.gameObject.activeInHierarchy;
    }

    [Fact]
    public void L13RaiderWinsAndTakingTheColaUnderTheVendorsEyesFails()
    {
        Open(13);
        Use("L13Raider2");
        Won(13, "2.5");

        Level13 level = Level<Level13>();
        Play("tap GetL13Cola");
        Lost(13, "2.5", 2);
        Assert.True(level.m_Vendors[1].enabled);

        // With the lighter used first, the vendor does not see the cola taken.
        Play("call Window_Result Btn_Restart");
        Use("L13Lighter");
        Play("tap GetL13Cola", "wait 3");
        Assert.Equal(-1, Result());
        Use("L13Raider1");
        Lost(13, "3.5", 1);
    }

    [Fact]
    public void L14LeafAndSiliconInEitherOrderWinAndTheDogFails()
    {
        Open(14);
        Drag("L14Silicon");
        Play("wait 4");
        Assert.Equal(-1, Result());
        Drag("L14BallLeaf");
        Won(14, "3.5");

        Use("L14Ball");
        Lost(14, "3.5", 2);

        // The dial turns once over the level's 30 s; when it comes round the level fails.
        Play("call Window_Result Btn_Restart", "wait 15");
        Assert.InRange(Game.m_PointerTrans.rotation.eulerAngles.z, 179f, 181f);
        Play("wait 14.5");
        Assert.Equal(-1, Result());
        Lost(14, "2.5");
    }

    [Fact]
    public void L15TwoCardsMakeTheSetThatWinsAndTheNoodlesFail()
    {
        Open(15);
        Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
        Assert.True(bag.HasItem("L15Coin"));
        // The cards are set in the card-set pop, which opens from the bag; setting both closes it.
        Play("tap GetL15Card1", "tap GetL15Card2", "tap GetL15CardSet1", "wait 1");
        Assert.False(m_Host.Execute("tap SetL15Card1"));
        Play("item L15CardSet1 tap", "item L15Card1 tap", "tap SetL15Card1", "item L15Card2 tap", "tap SetL15Card2", "wait 1");
        Assert.False(PopOpen("L15CardSet1"));
        Assert.False(bag.HasItem("L15CardSet1"));
        Assert.True(bag.HasItem("L15CardSet2"));
        Assert.Equal("True", Saved("L15H6"));
        Play("item L15CardSet2 tap", "tap SetL15CardSet2");
        Won(15, "3.5");

        Play("tap NoodleClick");
        Lost(15, "2.5", 2);
    }

    [Fact]
    public void L16TheSecondDrawersChainWinsAndTheDogFails()
    {
        Open(16);
        Play("call Level16 Btn_OpenPop Pop16Lock");
        Dial("6996");
        Use("L16DogChain2");
        Won(16, "2.5");

        Play("tap DogClick");
        Lost(16, "3.5", 1);
    }

    [Fact]
    public void Pop16Lock9527OpensTheFirstDrawerAnd6996TheSecond()
    {
        Open(16);
        Play("call Level16 Btn_OpenPop Pop16Lock");
        Assert.True(PopOpen("Pop16Lock"));
        Dial("9527");
        Level16 level = Level<Level16>();
        Assert.False(PopOpen("Pop16Lock"));
        Assert.True(level.m_Drawer.enabled);
        Assert.True(level.m_DogChains[0].activeSelf);
        Assert.False(level.m_DogChains[1].activeSelf);
        Assert.Equal(string.Empty, Saved("L16H3"));
        Use("L16DogChain1");
        Play("wait 3.5");
        Assert.Equal(0, Result());
        Assert.Equal("True", Saved("L16A2"));

        Play("call Window_Result Btn_Restart", "call Level16 Btn_OpenPop Pop16Lock");
        Dial("6996");
        level = Level<Level16>();
        Assert.False(PopOpen("Pop16Lock"));
        Assert.False(level.m_DogChains[0].activeSelf);
        Assert.True(level.m_DogChains[1].activeSelf);
        Assert.Equal("True", Saved("L16H3"));
    }

    [Fact]
    public void L17EnergyAndSaltThenTheTVWinsAndTheMonsterFails()
    {
        Open(17);
        Use("L17Energy");
        // The salt can be taken only once shaking the phone in room 3 has dropped it.
        Assert.False(m_Host.Execute("tap GetL17Salt"));
        Play("call Window_Game Btn_LevelNextPrev 1", "shake");
        Use("L17Salt");
        Play("tap TVClick");
        Won(17, "3.5");

        Play("tap MonsterClick");
        Lost(17, "3.5", 1);

        Play("call Window_Result Btn_Restart");
        Use("L17Energy");
        Play("tap TVClick");
        Lost(17, "3.5");
        Assert.Equal(string.Empty, Saved("L17A2"));
    }

    [Fact]
    public void L18TheFourthPlaneWinsAndTheScissorsFail()
    {
        Open(18);
        Drag("L18Plane4");
        Won(18, "4.5");

        Use("L18Scissors");
        Lost(18, "3.5", 1);
    }

    [Fact]
    public void L19TheDryerWinsOnlyAfterTheBallWasClicked()
    {
        Open(19);
        Use("L19Ball");
        Play("wait 2", "tap L19BallClick", "wait 2");
        Use("L19Dryer");
        Won(19, "6.5");

        Use("L19Dryer");
        Lost(19, "6.5", 2);

        Play("call Window_Result Btn_Restart", "wait 30");
        Assert.Equal(1, Game.m_LevelNow.m_RoomIndex);
        Lost(19, "2.5");
    }

    [Fact]
    public void L20TheDruggedCupWinsAndDruggingWhileTheTeacherWatchesFails()
    {
        Open(20);
        Level20 level = Level<Level20>();
        // The drug spot takes taps only once the plain drink is served and the teacher alternates.
        Assert.False(m_Host.Execute("tap Set20Drug"));
        Play("tap GetL20Drug", "wait 1");
        Use("L20Drink");
        Play("wait 3");
        for (int i = 0; i < 60 && !level.m_Teacher[2].enabled; i++)
        {
            Play("wait 0.1");
        }
        Play("item L20Drug tap", "tap Set20Drug", "wait 1");
        Use("L20CupWithDrug");
        Won(20, "5.5");

        // Setting the drug while the teacher looks on is seen at once.
        level = Level<Level20>();
        Play("tap GetL20Drug", "wait 1");
        Use("L20Drink");
        Play("wait 3");
        for (int i = 0; i < 60 && !(level.m_Cup.enabled && level.m_Teacher[0].enabled); i++)
        {
            Play("wait 0.05");
        }
        Play("item L20Drug tap", "tap Set20Drug");
        Assert.True(level.m_Teacher[4].enabled);
        Lost(20, "2.5");
    }

    [Fact]
    public void L21TheJumpWinsAndTheTreeFails()
    {
        Open(21);
        // The jump takes taps only once the axe has been used after the salt.
        Assert.False(m_Host.Execute("tap JumpClick"));
        Use("L21Salt");
        Use("L21Axe");
        Play("wait 0.5", "tap JumpClick");
        Won(21, "13.5");

        Play("tap TreeClick1");
        Lost(21, "5.5", 1);
    }

    [Fact]
    public void L22BothColasWinAfterTheIntroAndTheRoleFails()
    {
        Open(22);
        // Role E takes taps only once the intro has shown it.
        Assert.False(m_Host.Execute("tap RoleEClick"));
        Play("wait 6");
        Use("L22Cola1");
        Assert.Equal(-1, Result());
        Use("L22Cola2");
        Won(22, "6.5");

        Play("wait 6", "tap RoleEClick");
        Lost(22, "2.5", 2);

        // Away from room 2 the role sits down, and the colas then end in the sit-down failure.
        Play("call Window_Result Btn_Restart", "wait 6", "call Window_Game Btn_LevelNextPrev -1");
        Assert.Equal(1, Game.m_LevelNow.m_RoomIndex);
        Use("L22Cola1");
        Use("L22Cola2");
        Lost(22, "3.5", 1);
    }

    [Fact]
    public void L23AnsweringThePhoneThenTheSecondMailWinsAndTimeRunsOut()
    {
        Open(23);
        Play("tap OpenTV", "wait 3", "tap PhoneClick", "wait 6");
        Use("L23Mail2");
        Won(23, "4.5");

        Play("wait 29");
        Assert.Equal(-1, Result());
        Lost(23, "4.5");
    }

    [Fact]
    public void L24MagnifyByDayAndByNightWinsAndTwiceByNightFails()
    {
        // The magnifier can be taken only once the mail, opened from the bag, has been read and
        // closed again.
        string[] readMail = { "tap GetL24Mail", "wait 1", "item L24Mail tap", "item L24Mail tap" };
        Open(24);
        Assert.False(m_Host.Execute("tap GetL24Magnify"));
        Play(readMail);
        Use("L24Magnify");
        Play("wait 2", "tap SunClick", "wait 1.5", "item L24Magnify tap", "tap SetL24Magnify");
        Won(24, "6.5");

        Play(readMail);
        Play("tap SunClick", "wait 1.5");
        Use("L24Magnify");
        Play("wait 2", "item L24Magnify tap", "tap SetL24Magnify");
        Lost(24, "3.5", 2);

        // Three day/night switches are free; the fourth lets a year pass.
        Play("call Window_Result Btn_Restart", "tap SunClick", "wait 1.5", "tap MoonClick", "wait 1.5", "tap SunClick", "wait 1.5");
        Assert.Equal(-1, Result());
        Play("tap MoonClick");
        Lost(24, "7.5", 1);
    }

    [Fact]
    public void L24MailClosingTheMailMovesTheLevelOn()
    {
        Open(24);
        Play("tap GetL24Mail", "wait 1", "item L24Mail tap");
        Assert.True(PopOpen("L24Mail"));
        Assert.Equal(string.Empty, Saved("L24H1"));
        Play("call Window_Game Btn_ClosePop");
        Assert.False(PopOpen("L24Mail"));
        Assert.Equal("True", Saved("L24H1"));
        Assert.False(Window<Window_Bag>(WindowName.Window_Bag).HasItem("L24Mail"));
        Assert.True(Level<Level24>().m_RoleA[1].enabled);
        Play("wait 3.5");
        Assert.False(Level<Level24>().m_RoleA[1].enabled);
    }

    [Fact]
    public void L25RopeThenDebrisPlaysTheEndingAndFinishWinsWithoutNext()
    {
        Open(25);
        Use("L25Rope");
        Use("L25Debris");
        Assert.Equal("True", Saved("L25A0"));
        Play("wait 26");
        Assert.True(Level<Level25>().m_Finals[0].enabled);
        Assert.Equal(-1, Result());
        Play("call Level25 Btn_Finsh");
        Won(25, "0.5");

        Use("L25Debris");
        Lost(25, "2.5", 2);
    }
}
