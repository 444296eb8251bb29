using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the built start in its own process, as a player's launch does, with a command file piped in and
/// its own prefs file; returns what it showed.
/// </summary>
public sealed class Launch
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "bingo-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    public string Run(string commands, string player = "Alice")
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--prefs");
        start.ArgumentList.Add(Prefs);
        if (player != null) { start.ArgumentList.Add("--player"); start.ArgumentList.Add(player); }
        using var process = Process.Start(start);
        var logs = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands);
        process.StandardInput.Close();
        string shown = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        if (logs.Result.Contains("Exception: ")) throw new Exception("the game threw:\n" + logs.Result);
        return shown;
    }

    /// <summary>The text after the last "show" command.</summary>
    public static string LastShow(string shown) => shown.Substring(shown.LastIndexOf("> show", StringComparison.Ordinal));
}
