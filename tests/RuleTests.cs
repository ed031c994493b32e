/*
 * Tests feed scripted input commands to the host and check the text it renders, covering idle-gap
 * trimming, chord note creation and config loading.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Host;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void AnIdleGapIsCutToIgnoreTimeOnlyWhenNoOtherFretIsHeldAndIgnoreTimeIsANumber()
    {
        // Extra setup commands go in front of a fixed script: fret 12 is tapped, released for 186
        // frames, tapped again, then the log view is opened. The first shown output is returned.
        string LogTime(params string[] before) =>
            Shows([.. before, "press 12", "frames 1", "release 12", "frames 186", "press 12", "frames 1", "click ButtonLogView", "show"])[0];
        Has(LogTime("set IgnoreTime 1"), "text TextLogTime 00:00:01.000 / 00:00:01.000");
        // Holding fret 1 keeps the gap from being cut, so the time matches the untrimmed run.
        Has(LogTime("set IgnoreTime 1", "press 1"), "text TextLogTime 00:00:03.016 / 00:00:03.016");
        Has(LogTime("set IgnoreTime abc"), "text TextLogTime 00:00:03.016 / 00:00:03.016");
    }

    [Fact]
    public void AChordMakesANoteForEachFretAndSimpleModeOneOpenNote()
    {
        var chord = Shows("press 0 1 12", "frames 1", "show")[0];
        Has(chord, "text TextCounterP 1", "text TextCounterY 1", "text TextCounterO 0");
        Assert.Equal(2, Regex.Matches(chord, "sprite NotesObjBase").Count);
        // Simple mode folds the three pressed frets into one open note.
        var simple = Shows("set ToggleSimple on", "press 0 1 12", "frames 1", "show")[0];
        Has(simple, "text TextCounterP 0", "text TextCounterO 1", "sprite NotesObjBase x -252 y -355 w 193 h 10 color 0.9 0.8 0.9 0.8");
        Assert.Single(Regex.Matches(simple, "sprite NotesObjBase"));
    }

    [Fact]
    public void AMalformedSettingKeepsItsSceneValueAndTheModeTogglesFallBackToOn()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // The boolean fields that cannot be parsed exercise the fallbacks, while isLefty and
        // LaserWidth parse and load as given.
        File.WriteAllText(Path.Combine(folder, "config.xml"), "<root><isKONAMI>no</isKONAMI><is1080pMode>x</is1080pMode>" +
            "<isReverse>maybe</isReverse><isLefty>true</isLefty><LaserWidth>70</LaserWidth></root>");
        // ToggleReverse stays off because a malformed value keeps the scene's own state.
        Has(Run(folder, "show"), "control ToggleKONAMI on", "control Toggle1080p on", "control ToggleReverse off",
            "control ToggleLeft on", "control LBoldSlider 70");
        Directory.Delete(folder, true);
    }
}
