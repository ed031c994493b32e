using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Starts the built host in a working folder, feeds it commands and returns what it printed.</summary>
static class Host
{
    public static string Run(string folder, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var host = Process.Start(start)!;
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        var output = host.StandardOutput.ReadToEndAsync();
        var errors = host.StandardError.ReadToEnd();
        host.WaitForExit();
        Assert.Equal("", errors);
        Assert.Equal(0, host.ExitCode);
        return output.Result;
    }

    /// <summary>Runs in a fresh folder and returns what each show printed.</summary>
    public static string[] Shows(params string[] commands)
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            return Run(folder, commands).Split("screen ")[1..];
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>Asserts that the show holds each of these whole lines.</summary>
    public static void Has(string show, params string[] lines)
    {
        foreach (var line in lines) Assert.Contains(line + "\n", show);
    }

    /// <summary>x, y, w, h, r, g, b, a of the first sprite of that name in a show.</summary>
    public static float[] Sprite(string show, string name)
    {
        var match = Regex.Match(show, $@"^sprite {name} x (\S+) y (\S+) w (\S+) h (\S+) color (\S+) (\S+) (\S+) (\S+)$", RegexOptions.Multiline);
        Assert.True(match.Success, $"no {name} sprite");
        return match.Groups.Values.Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
    }
}
