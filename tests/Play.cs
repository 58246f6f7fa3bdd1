// Runs the host in this process the way a player types into it: a fresh --data folder, then commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly string Data;
    readonly StringWriter output = new StringWriter();
    public GameHost Host { get; private set; }

    public Play(SystemLanguage language = SystemLanguage.English, string data = null)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "skater-test-" + Guid.NewGuid().ToString("N"));
        Host = new GameHost(Data, language, output);
    }

    /// <summary>Starts the app again on the same data folder.</summary>
    public Play Restart(SystemLanguage language = SystemLanguage.English) => new Play(language, Data);

    /// <summary>Runs the commands; returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var c in commands) Host.Run(c);
        string printed = output.ToString().Substring(from);
        Assert.DoesNotContain("Exception: ", printed);
        Assert.DoesNotContain("cannot run", printed);
        return printed;
    }

    /// <summary>What `show` prints for the value, without the name.</summary>
    public string Show(string path) =>
        string.Join("\n", Run("show " + path).Split('\n').Skip(1).Where(l => l.Length > 0).Select(l => l.Substring(l.IndexOf(" = ") + 3).TrimEnd('\r')));

    public string Prefs(string key) =>
        Run("prefs").Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(key + " = "))?.Substring(key.Length + 3);

    public string All => output.ToString();

    /// <summary>A game past its tutorial, on the menu.</summary>
    public static Play OnMenu()
    {
        var first = new Play();
        first.Run("wait 5");
        PlayerPrefs.SetInt("TUTORIAL", -1);
        var play = first.Restart();
        play.Run("wait 5");
        return play;
    }
}
