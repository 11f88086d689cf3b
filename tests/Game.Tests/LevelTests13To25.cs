using Xunit;

/// <summary>
/// Levels L13-L25 (job 3), the dial lock (job 16, with L16) and the mail pop (job 18): each level
/// is won, restarted from the result window and lost, as the player would play it.
/// </summary>
public class LevelTests13To25 : GameTest
{
    private T Level<T>() where T : LevelBase => (T)Game.m_LevelNow;

    /// <summary>Turns each wheel of a fresh lock (0000) up to the code's digit.</summary>
    private static string Dial(string code)
    {
        string script = "call Level16 Btn_OpenPop Pop16Lock";
        for (int wheel = 0; wheel < 4; wheel++)
        {
            for (int i = 0; i < code[wheel] - '0'; i++)
            {
                script += "; call Pop16Lock Btn_ItemClick " + wheel;
            }
        }
        return script;
    }

    private bool PopOpen(string name)
    {
        PopBase pop = Game.GetPop<PopBase>(name);
        return pop != null && pop.gameObject.activeInHierarchy;
    }

    [Fact]
    public void L13RaiderWinsAndTakingTheColaUnderTheVendorsEyesFails()
    {
        Win(13, "use L13Raider2; wait 2.5");
        Lose(13, "tap GetL13Cola; wait 2.5", 2);
        // With the lighter used first, the vendor does not see the cola taken.
        Lose(13, "use L13Lighter; tap GetL13Cola; wait 3; none; use L13Raider1; wait 3.5", 1);
    }

    [Fact]
    public void L14LeafAndSiliconInEitherOrderWinAndTheDogFails()
    {
        Win(14, "drag L14Silicon; wait 4; none; drag L14BallLeaf; wait 3.5");
        Lose(14, "use L14Ball; wait 3.5", 2);

        // The dial turns once over the level's 30 s; when it comes round the level fails.
        Play("call Window_Result Btn_Restart", "wait 15");
        Assert.InRange(Game.m_PointerTrans.rotation.eulerAngles.z, 179f, 181f);
        Run("wait 14.5; none; wait 2.5");
        Assert.Equal(0, Result());
    }

    [Fact]
    public void L15TwoCardsMakeTheSetThatWinsAndTheNoodlesFail()
    {
        StartLevel(15);
        Assert.True(Bag.HasItem("L15Coin"));
        // The cards are set in the card-set pop, which opens from the bag; setting both closes it.
        Run("tap GetL15Card1; tap GetL15Card2; tap GetL15CardSet1; wait 1; refuse SetL15Card1; item L15CardSet1 tap; "
            + "item L15Card1 tap; tap SetL15Card1; item L15Card2 tap; tap SetL15Card2; wait 1");
        Assert.False(PopOpen("L15CardSet1"));
        Assert.False(Bag.HasItem("L15CardSet1"));
        Assert.True(Bag.HasItem("L15CardSet2"));
        Assert.Equal("True", Saved("L15H6"));
        Run("item L15CardSet2 tap; tap SetL15CardSet2; wait 3.5");
        Won(15);

        Lose(15, "tap NoodleClick; wait 2.5", 2);
    }

    [Fact]
    public void L16AndPop16Lock6996OpensTheSecondDrawerWhoseChainWinsAnd9527TheFirst()
    {
        StartLevel(16);
        Run(Dial("6996"));
        Assert.False(PopOpen("Pop16Lock"));
        Assert.True(Level<Level16>().m_Drawer.enabled);
        Assert.Equal("True", Saved("L16H3"));
        Run("refuse GetL16DogChain1; use L16DogChain2; wait 2.5");
        Won(16);

        Lose(16, Dial("9527") + "; refuse GetL16DogChain2; use L16DogChain1; wait 3.5", 2);
        Lose(16, "tap DogClick; wait 3.5", 1);
    }

    [Fact]
    public void L17EnergyAndSaltThenTheTVWinsAndTheMonsterFails()
    {
        // The salt can be taken only once shaking the phone in room 3 has dropped it.
        Win(17, "use L17Energy; refuse GetL17Salt; call Window_Game Btn_LevelNextPrev 1; shake; use L17Salt; tap TVClick; wait 3.5");
        Lose(17, "tap MonsterClick; wait 3.5", 1);
        Lose(17, "use L17Energy; tap TVClick; wait 3.5");
        Assert.Equal(string.Empty, Saved("L17A2"));
    }

    [Fact]
    public void L18TheFourthPlaneWinsAndTheScissorsFail()
    {
        Win(18, "drag L18Plane4; wait 4.5");
        Lose(18, "use L18Scissors; wait 3.5", 1);
    }

    [Fact]
    public void L19TheDryerWinsOnlyAfterTheBallWasClicked()
    {
        Win(19, "use L19Ball; wait 2; tap L19BallClick; wait 2; use L19Dryer; wait 6.5");
        Lose(19, "use L19Dryer; wait 6.5", 2);
        Lose(19, "wait 32.5");
    }

    [Fact]
    public void L20TheDruggedCupWinsAndDruggingWhileTheTeacherWatchesFails()
    {
        StartLevel(20);
        Level20 level = Level<Level20>();
        // The drug spot takes taps only once the plain drink is served and the teacher alternates.
        Run("refuse Set20Drug; tap GetL20Drug; wait 1; use L20Drink; wait 3");
        for (int i = 0; i < 60 && !level.m_Teacher[2].enabled; i++)
        {
            Play("wait 0.1");
        }
        Run("item L20Drug tap; tap Set20Drug; wait 1; use L20CupWithDrug; wait 5.5");
        Won(20);

        // Setting the drug while the teacher looks on is seen at once.
        Play("call Window_Result Btn_Restart");
        level = Level<Level20>();
        Run("tap GetL20Drug; wait 1; use L20Drink; wait 3");
        for (int i = 0; i < 60 && !(level.m_Cup.enabled && level.m_Teacher[0].enabled); i++)
        {
            Play("wait 0.05");
        }
        Play("item L20Drug tap", "tap Set20Drug");
        Assert.True(level.m_Teacher[4].enabled);
        Play("wait 2.5");
        Assert.Equal(0, Result());
    }

    [Fact]
    public void L21TheJumpWinsAndTheTreeFails()
    {
        // The jump takes taps only once the axe has been used after the salt; the axe used before
        // the salt stays in the bag for another try.
        Win(21, "use L21Axe; wait 0.5; refuse JumpClick; use L21Salt; item L21Axe tap; tap SetL21Axe; wait 0.5; tap JumpClick; wait 13.5");
        Lose(21, "tap TreeClick1; wait 5.5", 1);
    }

    [Fact]
    public void L22BothColasWinAfterTheIntroAndTheRoleFails()
    {
        // Role E takes taps only once the intro has shown it.
        Win(22, "refuse RoleEClick; wait 6; use L22Cola1; none; use L22Cola2; wait 6.5");
        Lose(22, "wait 6; tap RoleEClick; wait 2.5", 2);
        // Away from room 2 the role sits down, and the colas then end in the sit-down failure.
        Lose(22, "wait 6; call Window_Game Btn_LevelNextPrev -1; use L22Cola1; use L22Cola2; wait 3.5", 1);
    }

    [Fact]
    public void L23AnsweringThePhoneThenTheSecondMailWinsAndTimeRunsOut()
    {
        Win(23, "tap OpenTV; wait 3; tap PhoneClick; wait 6; use L23Mail2; wait 4.5");
        Lose(23, "wait 29; none; wait 4.5");

        // Time running out while the TV plays stops its sound; a second phone tap stops the flicker.
        Play("call Window_Result Btn_Restart", "tap OpenTV", "wait 30.5");
        Assert.Contains("looping none", Shown("sound"));
        Play("wait 3", "call Window_Result Btn_Restart", "tap OpenTV", "wait 3", "tap PhoneClick", "wait 8", "tap PhoneClick", "wait 2.9");
        Assert.Contains("last effect effect_stick", Shown("sound"));
    }

    [Fact]
    public void L24MagnifyByDayAndByNightWinsAndTwiceByNightFails()
    {
        // The magnifier can be taken only once the mail, opened from the bag, has been read and
        // closed again.
        const string readMail = "tap GetL24Mail; wait 1; item L24Mail tap; item L24Mail tap";
        Win(24, "refuse GetL24Magnify; " + readMail + "; use L24Magnify; wait 2; tap SunClick; wait 1.5; item L24Magnify tap; tap SetL24Magnify; wait 6.5");
        Lose(24, readMail + "; tap SunClick; wait 1.5; use L24Magnify; wait 2; item L24Magnify tap; tap SetL24Magnify; wait 3.5", 2);
        // Three day/night switches are free; the fourth lets a year pass.
        Lose(24, "tap SunClick; wait 1.5; tap MoonClick; wait 1.5; tap SunClick; wait 1.5; none; tap MoonClick; wait 7.5", 1);
    }

    [Fact]
    public void L24MailClosingTheMailMovesTheLevelOn()
    {
        StartLevel(24);
        Play("tap GetL24Mail", "wait 1", "item L24Mail tap");
        Assert.True(PopOpen("L24Mail"));
        Assert.Equal(string.Empty, Saved("L24H1"));
        Play("call Window_Game Btn_ClosePop");
        Assert.False(PopOpen("L24Mail"));
        Assert.Equal("True", Saved("L24H1"));
        Assert.False(Bag.HasItem("L24Mail"));
        Assert.True(Level<Level24>().m_RoleA[1].enabled);
        Play("wait 3.5");
        Assert.False(Level<Level24>().m_RoleA[1].enabled);
    }

    [Fact]
    public void L25RopeThenDebrisPlaysTheEndingAndFinishWinsWithoutNext()
    {
        Win(25, "use L25Rope; use L25Debris; wait 26; none; call Level25 Btn_Finsh; wait 0.5");
        Lose(25, "use L25Debris; wait 2.5", 2);
    }
}
