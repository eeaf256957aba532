using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player on a fresh engine, with persistentDataPath in a temporary folder; the log and scene
/// loads it printed are in Output. Disposing checks that the game logged no error.
/// </summary>
class Session : IDisposable
{
    readonly StringWriter m_out = new StringWriter();

    public Session(int width = 1280, int height = 720, params string[] overrides)
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
        Application.ResetPaths();
        Screen.width = width;
        Screen.height = height;
        Overrides = overrides;
        Player = new Player(m_out, overrides);
    }

    public string DataPath { get; private set; }

    public string[] Overrides { get; private set; }

    public Player Player { get; private set; }

    public string Output { get { return m_out.ToString(); } }

    /// <summary>Boots and waits through the logos to the main menu.</summary>
    public Session ToMainMenu()
    {
        Player.Start("boot");
        Player.Run(5f);
        Assert.Contains("[scene main_menu]", Output);
        return this;
    }

    /// <summary>From the main menu into a new game: a name, the tips, then the tutorial closed.</summary>
    public Session ToNewGame()
    {
        ToMainMenu();
        Do("click NewGame", "wait 3", "type Name Ann", "wait 6", "click TutorialUI/Close");
        Assert.Contains("button UI Root/TurnUI/NextTurn\n", Look().Replace("\r", ""));
        return this;
    }

    /// <summary>Ends the month: the turn button, its confirmation, and the turn's presentation until
    /// the turn button is back (at most 20 seconds). Returns every screen seen meanwhile.</summary>
    public string NextTurn()
    {
        Do("click NextTurn", "click TurnUI/ConfirmUI/Confirm");
        string seen = Look();
        for (int i = 0; i < 40 && !Look().Replace("\r", "").Contains("button UI Root/TurnUI/NextTurn\n"); i++)
        {
            Player.Run(0.5f);
            seen += Look();
        }
        return seen;
    }

    /// <summary>A new program on the same data folder.</summary>
    public void Restart()
    {
        Player = new Player(m_out, Overrides);
    }

    public void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Player.Do(command), command);
        }
    }

    public string Look()
    {
        return Player.Look();
    }

    public static string Setting(string key)
    {
        return PlayerPrefs.GetString(key, null);
    }

    public void Dispose()
    {
        string errors = string.Join("\n", Engine.Errors);
        Engine.Reset();
        Directory.Delete(DataPath, true);
        Assert.True(errors.Length == 0, errors);
    }
}
