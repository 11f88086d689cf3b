using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game the way Player does, in a fresh save folder, and plays it by Player's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter m_Out = new StringWriter();
    protected readonly GameHost m_Host;
    protected readonly string m_SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        m_Host = new GameHost(m_Out);
        m_Host.Boot(m_SaveFolder);
    }

    /// <summary>Runs Player commands, one a line; each must be carried out.</summary>
    protected void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(m_Host.Execute(command), command + " failed:\n" + m_Out);
        }
    }

    /// <summary>Restarts the game on the same save folder, as a new run of the app would.</summary>
    protected void Reboot()
    {
        m_Host.Boot(m_SaveFolder);
    }

    protected void Save(string key, string value) => GameDataManager.SetSerializeData(AppConst.GameGlobalFile, key, value);

    protected string Saved(string key) => GameDataManager.GetSerializeData(AppConst.GameGlobalFile, key);

    protected Window_Game Game => WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);

    protected T Window<T>(WindowName name) where T : WindowBase => WindowManager.Instance.GetWindow<T>(name);

    protected Window_Bag Bag => Window<Window_Bag>(WindowName.Window_Bag);

    protected Window_CW Dialog => Window<Window_CW>(WindowName.Window_CW);

    protected static string LastUrl => Application.OpenedUrls.LastOrDefault();

    protected static string Lang(LanguageID id) => LanguageManager.Instance.GetLanguage(id);

    protected bool IsOpen(WindowName name)
    {
        WindowBase window = WindowManager.Instance.GetWindow<WindowBase>(name);
        return window != null && window.gameObject.activeInHierarchy;
    }

    /// <summary>1 for the success panel, 0 for failure, -1 while no result shows.</summary>
    protected int Result()
    {
        Window_Result result = Window<Window_Result>(WindowName.Window_Result);
        if (result == null || !result.gameObject.activeInHierarchy)
        {
            return -1;
        }
        return result.m_FailSuccessGos[1].activeSelf ? 1 : 0;
    }

    /// <summary>Opens level n from the main menu, unlocking it first in the save.</summary>
    protected LevelBase StartLevel(int n)
    {
        Save(AppConst.KeyLevelNow, n.ToString());
        Play("call Window_Game BackMain", "call Window_Game Btn_NextPrev " + (n - Game.m_LevelIndex), "call Window_Game Btn_Start");
        Assert.Equal("L" + n, Game.m_LevelNow.m_LevelName);
        return Game.m_LevelNow;
    }

    /// <summary>
    /// Runs Player commands separated by ';'. "use X" gets item X from its Get hotspot, waits for
    /// the fly-in, selects it and taps its Set hotspot; "drag X" drags it onto the Set hotspot;
    /// "refuse X" checks that a tap on X is refused now; "none" checks that no result shows yet.
    /// </summary>
    protected void Run(string script)
    {
        foreach (string part in script.Split(';'))
        {
            string step = part.Trim();
            string[] words = step.Split(' ');
            if (words[0] == "use")
            {
                Play("tap Get" + words[1], "wait 1", "item " + words[1] + " tap", "tap Set" + words[1]);
            }
            else if (words[0] == "drag")
            {
                Play("tap Get" + words[1], "wait 1", "item " + words[1] + " drag", "drop Set" + words[1]);
            }
            else if (words[0] == "refuse")
            {
                Assert.False(m_Host.Execute("tap " + words[1]), "tap " + words[1] + " was taken:\n" + Output);
            }
            else if (step == "none")
            {
                Assert.Equal(-1, Result());
            }
            else
            {
                Play(step);
            }
        }
    }

    /// <summary>Success shows, the next level is unlocked, achievement 0 granted, Next only below the last level.</summary>
    protected void Won(int n)
    {
        Assert.True(Result() == 1, "no success result:\n" + Output);
        Assert.Equal((n + 1).ToString(), Saved(AppConst.KeyLevelNow));
        Assert.Equal("True", Saved("L" + n + "A0"));
        Assert.Equal(n < 25, Window<Window_Result>(WindowName.Window_Result).m_NextGo.activeSelf);
    }

    /// <summary>Starts level n from the menu, plays the script and checks the win.</summary>
    protected void Win(int n, string script)
    {
        StartLevel(n);
        Run(script);
        Won(n);
    }

    /// <summary>
    /// Restarts the level from the result window, plays the script and checks the loss, that
    /// LevelNow stayed where the win left it and, when given, the failure's achievement.
    /// </summary>
    protected void Lose(int n, string script, int achievement = -1)
    {
        Play("call Window_Result Btn_Restart");
        Assert.Equal(-1, Result());
        Assert.Equal("L" + n, Game.m_LevelNow.m_LevelName);
        string key = "L" + n + "A" + achievement;
        Assert.True(achievement < 0 || Saved(key) != "True", key + " granted before its failure");
        Run(script);
        Assert.True(Result() == 0, "no failure result:\n" + Output);
        Assert.Equal((n + 1).ToString(), Saved(AppConst.KeyLevelNow));
        Assert.True(achievement < 0 || Saved(key) == "True", key + " not granted");
    }

    protected string Output => m_Out.ToString();

    /// <summary>What Player's show prints after the label ("sound", "ads shown"), or null.</summary>
    protected string Shown(string label)
    {
        int start = Output.Length;
        Play("show");
        string line = Output.Substring(start).Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(label + ": "));
        return line?.Substring(label.Length + 2);
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(m_SaveFolder))
        {
            Directory.Delete(m_SaveFolder, true);
        }
    }
}
