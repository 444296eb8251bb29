using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// One launch of the built start in its own process, as a player's launch is, with its own prefs file:
/// commands go in on standard input, and each Do returns what the player was shown.
/// </summary>
public sealed class Launch : IDisposable
{
    public static readonly CardDefinition[] Cards = Scene.LoadCards(Path.Combine(AppContext.BaseDirectory, "CardLayouts.txt"));
    public readonly string Prefs;
    readonly Process process;
    readonly StringBuilder logs = new StringBuilder();

    public Launch(string player = "Alice", string prefs = null)
    {
        Prefs = prefs ?? NewPrefs();
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--prefs");
        start.ArgumentList.Add(Prefs);
        if (player != null) { start.ArgumentList.Add("--player"); start.ArgumentList.Add(player); }
        process = Process.Start(start);
        process.ErrorDataReceived += (_, e) => { lock (logs) logs.AppendLine(e.Data); };
        process.BeginErrorReadLine();
    }

    /// <summary>A fresh prefs file's path, not yet written.</summary>
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "bingo-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    /// <summary>Runs the commands and returns what they printed; a game that threw fails the test.</summary>
    public string Do(string commands)
    {
        if (!process.HasExited)
        {
            process.StandardInput.Write(commands + "\nwait 0\n");
            process.StandardInput.Flush();
        }
        var shown = new StringBuilder();
        for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "> wait 0";) shown.AppendLine(line);
        lock (logs) if (logs.ToString().Contains("Exception: ")) throw new Exception("the game threw:\n" + logs);
        return shown.ToString();
    }

    public string Show() => Do("show");

    /// <summary>The value shown after "name: ", from the last line that has it.</summary>
    public static string Value(string shown, string name) =>
        shown.Split('\n').Select(l => l.Trim()).Last(l => l.StartsWith(name + ":")).Substring(name.Length + 1).Trim();

    /// <summary>A card's title line and its five rows, as show prints them.</summary>
    public static string[] Card(string shown, string title)
    {
        var lines = shown.Split('\n').Select(l => l.Trim()).ToList();
        return lines.Skip(lines.FindIndex(l => l.StartsWith(title + " ("))).Take(6).ToArray();
    }

    /// <summary>The mark show gives a number on a card: '.' unmarked, '+' marked, '#' in a line.</summary>
    public static char Mark(string[] card, int number) => Regex.Match(string.Join(" ", card.Skip(1)), @"\b" + number + @"([.+#])").Groups[1].Value[0];

    public string Quit()
    {
        if (!process.HasExited) { process.StandardInput.Close(); }
        string rest = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return rest;
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.Dispose();
    }
}
