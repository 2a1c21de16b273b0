using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the game in its host, on a prefs file of the test's own, as a player would start it.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Prefs;
    public readonly StringWriter Output = new StringWriter();
    public Host Host { get; private set; }

    public Play(string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "kitten-" + Guid.NewGuid() + ".json");
        Host = new Host(Prefs, Output);
    }

    /// <summary>Starts the scene; saved state a test needs is written to PlayerPrefs before this.</summary>
    public Play Start(string scene = "level")
    {
        Host.Start(scene);
        return this;
    }

    /// <summary>Quits and starts again on the same prefs file.</summary>
    public Play Restart(string scene = "level")
    {
        Host.Quit();
        Host = new Host(Prefs, Output);
        return Start(scene);
    }

    public Play Do(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
        return this;
    }

    /// <summary>Now, in the seconds since 2000-01-01 08:00 UTC that the game saves its sleep times in.</summary>
    public static int SecondsSince2000() { return (int)(DateTime.UtcNow - new DateTime(2000, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds; }

    /// <summary>Whether a panel is open: its scale is above zero.</summary>
    public static bool Open(string panel) { return GameObject.Find(panel).transform.localScale.x > 0; }

    public static string Text(string label) { return GameObject.Find(label).GetComponent<UILabel>().text; }

    public GameSettingsScript Settings { get { return GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>(); } }

    /// <summary>Saved state of an earlier play that has two kittens, past the adoption screen.</summary>
    public Play TwoKittens()
    {
        PlayerPrefs.SetInt("select_kitten", 1);
        PlayerPrefs.SetInt("kitten_count", 2);
        PlayerPrefs.SetInt("nbr_cat", 2);
        return this;
    }

    /// <summary>A first start that adopts the second candidate.</summary>
    public Play Adopt()
    {
        return Start().Do("tap kitten_tuto_002", "click _Tutorial valid_kitten", "wait 1.5");
    }

    public void Dispose()
    {
        File.Delete(Prefs);
    }
}
