using Xunit;

/// <summary>
/// JOBS.md job 3 for levels L0-L12: each level is started from the menu and won through its
/// hotspots, items and buttons (success shown, next level unlocked, achievement 0 granted), then
/// restarted from the result window and lost (failure shown, LevelNow unchanged). L6 is played by
/// the marble game's test (job 17) in JobTests.
/// </summary>
public class LevelTests0To12 : GameTest
{
    [Fact]
    public void Level0_TvOpenedAfterTheCueWinsAndBeforeItLoses()
    {
        // The result only shows after the 7.4 s music scene.
        Win(0, "wait 6; tap OpenTV; wait 7; none; wait 1");
        Lose(0, "tap OpenTV; wait 4", 2);
        // The dial runs out after 30 s; the level's own time-out grants achievement 1.
        Lose(0, "wait 29; none; wait 3", 1);
    }

    [Fact]
    public void Level1_WetClothAfterTheTvIsOffWinsAndDryClothLoses()
    {
        Win(1, "tap CloseTV; use L1WetCloth; wait 4");
        Lose(1, "drag L1Cloth; wait 6", 1);
        Lose(1, "use L1WetCloth; wait 5", 2);
    }

    [Fact]
    public void Level2_ColaAndPotatoWinAndLosingAllHeartsLoses()
    {
        Win(2, "tap OpenDoor; use L2Cola; use L2Potato; wait 4");
        // Four hearts drop one each 2 s, then the failure scene's 3 s delay.
        Lose(2, "tap OpenDoor; wait 7; none; wait 5", 1);
        Lose(2, "tap OpenDoor; use L2Tape; wait 5", 2);
    }

    [Fact]
    public void Level3_SwitchWithGlovesAndSocketWinsAndBareHandsLose()
    {
        Win(3, "use L3Gloves; use L3Socket; wait 3; none; tap OpenL3Switch; wait 4");
        Lose(3, "tap OpenL3Switch; wait 5", 1);
        Lose(3, "tap SocketClick; wait 3", 2);
    }

    [Fact]
    public void Level4_GameConsoleWinsAndTheDoorOpensAfter20Seconds()
    {
        Win(4, "use L4GameConsole; wait 3");
        Lose(4, "wait 19; none; wait 4", 1);
        // The Achelous takes taps only once the key has moved (1 s).
        Lose(4, "refuse AchelousClick; use L4Key1; wait 0.5; refuse AchelousClick; wait 0.6; tap AchelousClick; wait 3", 2);
        // Locking the door stops its 20 s timer; then the 30 s dial runs out.
        Lose(4, "tap LockL4Door; wait 29; none; wait 3");
    }

    [Fact]
    public void Level5_ShakenFlourAndHotThermometerWinAndThePotLoses()
    {
        // Shaking the phone in room 3 drops the flour, which only then can be taken, and marks hint step 7.
        Win(5, "refuse GetL5Flour; call Window_Game Btn_LevelNextPrev 1; shake; use L5Thermometer; wait 1; "
            + "item L5HotThermometer tap; tap SetL5HotThermometer; wait 3; none; use L5Flour; wait 4");
        Assert.Equal("True", Saved("L5H7"));
        Lose(5, "use L5PotRole; wait 4", 1);
        Lose(5, "use L5ThermometerFire; wait 4", 2);
    }

    [Fact]
    public void Level7_TvWithSocketAndLinesWinsAndTheKnifeLoses()
    {
        Win(7, "use L7Socket; tap OpenTV; wait 3; none; drag L7TVLines; tap OpenTV; wait 4");
        Lose(7, "use L7Knife; wait 4", 1);
        Lose(7, "use L7Knife2; wait 4", 2);
    }

    [Fact]
    public void Level8_StoneThenRoleEWinsAndRoleEAloneLoses()
    {
        // Roles B and C arrive with Go; role E can be sent only once the stone scene shows it at 4 s.
        Win(8, "refuse RoleESuccess; refuse RoleBCClick; call Level8 Btn_Go; tap RoleBCClick; use L8Stone; wait 3.5; "
            + "refuse RoleESuccess; wait 0.6; tap RoleESuccess; wait 6");
        Lose(8, "tap RoleEClick; wait 4", 1);
    }

    [Fact]
    public void Level9_ThreeCoinsWinAndTheHammerLoses()
    {
        Win(9, "use L9Coin; tap SetL9Coin; wait 4; none; tap SetL9Coin; wait 4");
        Lose(9, "use L9Hammer; wait 4", 2);
        Lose(9, "tap FailClick; wait 3", 1);
    }

    [Fact]
    public void Level10_BreadOnTheBirdWinsAndTappingTheBreadLoses()
    {
        Win(10, "use L10Bread; wait 4");
        Lose(10, "tap BreadClick; wait 3", 1);
        Lose(10, "use L10Bug2; wait 5", 2);
        Lose(10, "tap BirdClick; wait 3");
    }

    [Fact]
    public void Level11_SkillThenBothWiresWinAndTheTvBeforeTheCueLoses()
    {
        Win(11, "tap GetL11Skill1; use L11StellWire; wait 2; use L11StellWire2; wait 4");
        Lose(11, "tap OpenTV; wait 4");
        Lose(11, "use L11Key2; wait 4", 1);
        // The first wire without the skill, and the second without the first done, both fail.
        Lose(11, "use L11StellWire; wait 4", 2);
        Lose(11, "use L11StellWire2; wait 4");
    }

    [Fact]
    public void Level12_RecipeWithTheDogFedWinsAndWithoutTheDogLoses()
    {
        // The salt can be taken only once shaking the phone in room 3 has dropped it.
        string salt = "call Window_Game Btn_LevelNextPrev 1; shake; use L12Salt";
        Win(12, "tap PhoneClick; refuse GetL12Salt; " + salt + "; use L12Egg; use L12Tomato; drag L12DogFood; wait 3; none; tap PotClick; wait 4");
        // The dog scene plays before the 5.5 s failure delay ends.
        Lose(12, salt + "; use L12Egg; use L12Tomato; tap PotClick; wait 5; none; wait 1", 2);
        // Potato spoils the recipe.
        Lose(12, salt + "; use L12Egg; use L12Tomato; use L12Potato; drag L12DogFood; tap PotClick; wait 4", 1);
    }
}
