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
