/*
 * Drives the built host end to end, as a user would. Each test feeds it command lines through
 * Host.Shows or Host.Run, then checks the text, control and sprite lines that each show printed.
 * Sprite values come back in the order x, y, w, h, r, g, b, a, so index 0 is x, 3 is height and 7
 * is alpha.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Host;

/// <summary>One test a job, each through the host as a user would drive it (720p, 701x700 unless set).</summary>
public class JobTests
{
    /// <summary>
    /// Strum and Play each hold several commands in one string. Run joins all commands with
    /// newlines, so the host reads them as separate lines.
    /// </summary>
    private const string Strum = "press 12\nframes 1\nrelease 12\nframes 1";
    /// <summary>
    /// Holds buttons 0 and 12 for ten frames, then releases them and runs two more frames.
    /// </summary>
    private const string Play = "press 0 12\nframes 10\nrelease 0 12\nframes 2";

    [Fact]
    public void StartShowsTheWindowConnectedPadAndSceneValues()
    {
        var show = Shows("show")[0];
        // Shows splits the output at "screen ", so each show starts with the window size. 62 fps
        // at an interval of 16, like 50 at 20 below, fits 1000 ms divided by the interval and
        // truncated.
        Assert.StartsWith("701x700 fps 62 time 0\n", show);
        Has(show, "text TextMessage Status：接続済", "text TextLaserWidthValue 50%", "text TextNotesThickValue 10px",
            "text TextTransparencyValue 0%", "text TextProcessIntervalValue 16ms", "control HsInputField 360 (locked)");
        foreach (var lane in "PYBGRO") Has(show, $"text TextCounter{lane} 0");
    }

    [Fact]
    public void UnpluggingThePadIsShownAndPluggingItReconnects()
    {
        // The first show follows a frame run without the pad, and the second follows a frame after
        // it is plugged back in.
        var shows = Shows("frames 1", "unplug", "frames 1", "show", "plug", "frames 1", "show");
        Has(shows[0], "text TextMessage Status：未接続...検索中...");
        Has(shows[1], "text TextMessage Status：接続済");
    }

    [Fact]
    public void AHeldFretDrawsAGrowingBarAndLightsItsButton()
    {
        var shows = Shows("press 0", "frames 3", "show", "frames 3", "show", "release 0", "frames 1", "show", "frames 3", "show");
        // The bar's height grows while the fret is held and stays the same after release. Index 7
        // is the button's alpha, lit only while held.
        var bars = shows.Select(show => Sprite(show, "LineObjBase")).ToArray();
        Assert.Equal(-174, bars[0][0]);
        Assert.True(bars[1][3] > bars[0][3]);
        Assert.Equal(bars[2][3], bars[3][3]);
        Assert.Equal(1, Sprite(shows[1], "SquareButtonP")[7]);
        Assert.True(Sprite(shows[2], "SquareButtonP")[7] <= 0);
    }

    [Fact]
    public void AStrumDrawsANoteCountsFlashesAndMovesThePick()
    {
        var shows = Shows("press 0 12", "frames 2", "show", "release 0 12", "press 11", "frames 2", "show");
        Assert.Matches(@"sprite NotesObjBase x -174 y \S+ w 35 h 10 color 1 0.5 1 0.8\n", shows[0]);
        Has(shows[0], "text TextCounterP 1", "sprite SquareCounterBgP x 0 y 0 w 1 h 1 color 1.3 1.3 1.3 2");
        // The list patterns check only x and y: pressing 11 instead of 12 puts the pick in the
        // opposite quadrant.
        Assert.True(Sprite(shows[0], "SquarePick") is [> 0, < 0, ..]);
        Assert.Matches(@"sprite NotesObjBase x -252 y \S+ w 193 h 10 color 0.9 0.5 0.9 0.8\n", shows[1]);
        Has(shows[1], "text TextCounterO 1");
        Assert.True(Sprite(shows[1], "SquarePick") is [< 0, > 0, ..]);
    }

    [Fact]
    public void PicksPerSecondCountsTheLastSecond()
    {
        // The three strums take six frames. The 62 frames that follow, about one second at 62 fps,
        // leave no pick inside the last second.
        var shows = Shows(Strum, Strum, Strum, "show", "frames 62", "show");
        Has(shows[0], "text TextPickPerSec 3 / sec");
        Has(shows[1], "text TextPickPerSec 0 / sec");
    }

    [Fact]
    public void GitallerModeMapsItsOwnButtons()
    {
        // Turning GITALLER on switches KONAMI off through the host's exclusive-pair wiring.
        var show = Shows("set ToggleGITALLER on", "press 4 6", "frames 1", "show")[0];
        Has(show, "control ToggleKONAMI off", "text TextCounterP 1");
        Assert.Matches(@"sprite NotesObjBase x -174 y \S+ w 35 h 10 color 1 0.5 1 0.8\n", show);
    }

    [Fact]
    public void LayoutFollowsLeftReverseResolutionAndSizes()
    {
        // Applies the settings, plays one note with buttons 0 and 12, and shows after the first
        // frame and again after the second.
        string[] Note(params string[] settings) => Shows([.. settings, "press 0 12", "frames 1", "show", "frames 1", "show"]);
        Assert.Equal(-330, Sprite(Note("set ToggleLeft on")[0], "NotesObjBase")[0]);
        var reverse = Note("set ToggleReverse on");
        Assert.Equal(355, Sprite(reverse[0], "NotesObjBase")[1]);
        Assert.True(Sprite(reverse[1], "NotesObjBase")[1] < 355);
        var fullHd = Note("set Toggle1080p on")[0];
        Has(fullHd, "control Toggle720p off", "control HsInputField 540 (locked)");
        Assert.Equal(52, Sprite(fullHd, "NotesObjBase")[2]);
        var sizes = Note("set NotesThickSlider 30", "set LBoldSlider 100")[1];
        Assert.Equal(30, Sprite(sizes, "NotesObjBase")[3]);
        Assert.Equal(35, Sprite(sizes, "LineObjBase")[2]);
    }

    [Fact]
    public void ScrollSpeedComesFromThePresetOrTheFreeFieldAndTextThatIsNotANumberKeepsTheLastOne()
    {
        // The refused line is printed after the first show, so it lands in shows[0]. Once the free
        // toggle unlocks the field, abc is not a number, so the value from 620 is kept.
        var shows = Shows("set HsDropdown 7", "show", "set HsInputField 100", "set ToggleFreeHS on",
            "set HsInputField 620", "set HsInputField abc", "press 12", "frames 1", "show", "frames 1", "show");
        Has(shows[0], "control HsInputField 540 (locked)", "refused: HsInputField is locked");
        Has(shows[1], "control HsDropdown 7 (locked)", "control HsInputField abc");
        // The third argument compares to three decimal places: the note moves 10 between two shows
        // one frame apart.
        Assert.Equal(10, Sprite(shows[2], "NotesObjBase")[1] - Sprite(shows[1], "NotesObjBase")[1], 3);
    }

    [Fact]
    public void TransparencyAndProcessIntervalApply()
    {
        var show = Shows("set SliderTransparency 30", "set SliderProcessInterval 20", "show")[0];
        Assert.StartsWith("701x700 fps 50 ", show);
        Has(show, "text TextTransparencyValue 30%", "text TextProcessIntervalValue 20ms",
            "sprite BgForTransparency x 0 y 0 w 1 h 1 color 0 0 0 0.7", "sprite BgForTransparency2 x 0 y 0 w 1 h 1 color 0 0 0 0.7");
    }

    [Fact]
    public void CounterResetSetsEveryCounterToZero()
    {
        var shows = Shows("press 0 12", "frames 1", "show", "click ButtonCounterReset", "show");
        Has(shows[0], "text TextCounterP 1");
        Has(shows[1], "text TextCounterP 0");
    }

    [Fact]
    public void SettingsAreSavedOnQuitAndRestoredAtTheNextStart()
    {
        // Both runs share one folder, so the config.xml written when the first run quits is read
        // at the second start.
        var folder = Directory.CreateTempSubdirectory().FullName;
        Run(folder, "set ToggleReverse on", "set ToggleFreeHS on", "set HsInputField 500", "set SliderTransparency 30", "quit");
        Assert.Contains("<isReverse>true</isReverse>", File.ReadAllText(Path.Combine(folder, "config.xml")));
        Has(Run(folder, "show"), "control ToggleReverse on", "control HsInputField 500", "text TextTransparencyValue 30%");
        Directory.Delete(folder, true);
    }

    [Fact]
    public void OnlyARecordedPlayOpensTheLogView()
    {
        Has(Shows(Play, "click ButtonLogView", "show")[0], "text ButtonLogViewLabel CloseView");
        // With recording off, clicking LogView leaves the label, the settings and the scene as
        // they were.
        var notRecorded = Shows("set ToggleRecord off", Play, "click ButtonLogView", "show")[0];
        Has(notRecorded, "text ButtonLogViewLabel LogView", "control ToggleReverse off", "control ButtonCounterReset");
        Assert.DoesNotContain("LogObjBase", notRecorded);
    }

    [Fact]
    public void TheLogViewDrawsTheLogLocksSettingsAndCloses()
    {
        var shows = Shows("press 0 12", "frames 2", "release 0 12", "frames 2", "press 1", "frames 2",
            "click ButtonLogView", "show", "set Scrollbar 0.5", "show", "click ButtonLogView", "show");
        // With the view open, there are two log sprites and no notes or bars. Scrolling to 0.5
        // shows the middle time, 0.032 of 0.065, and closing removes the view.
        Assert.Equal(2, Regex.Matches(shows[0], "sprite LogObjBase").Count);
        Assert.DoesNotMatch("NotesObjBase|LineObjBase", shows[0]);
        Has(shows[0], "control ToggleReverse off (locked)", "control ButtonCounterReset (locked)",
            "text TextLogTime 00:00:00.065 / 00:00:00.065", "text ButtonLogViewLabel CloseView");
        Has(shows[1], "text TextLogTime 00:00:00.032 / 00:00:00.065");
        Assert.DoesNotMatch("LogObjBase|Scrollbar", shows[2]);
        Has(shows[2], "control ToggleReverse off", "control ButtonCounterReset", "text ButtonLogViewLabel LogView");
        Has(Shows("set ToggleReverse on", Play, "click ButtonLogView", "set Scrollbar 0", "show")[0], "text TextLogTime 00:00:00.000 / 00:00:00.161");
    }

    [Fact]
    public void ReplayScrollsTheLogInItsRecordedTimeAndStopsAtTheEnd()
    {
        // Replay starts from scrollbar 1 and moves it down in recorded time. At the end it
        // restores the label and leaves the scrollbar at 0 with the full time shown.
        var shows = Shows(Play, "click ButtonLogView", "set Scrollbar 1", "click ButtonReplay", "frames 1", "show", "frames 10", "show");
        Has(shows[0], "text ButtonReplayLabel ■", "text TextLogTime 00:00:00.016 / 00:00:00.161");
        Assert.Matches(@"control Scrollbar 0\.9\d*\n", shows[0]);
        Has(shows[1], "text ButtonReplayLabel ▶", "control Scrollbar 0", "text TextLogTime 00:00:00.161 / 00:00:00.161");
    }
}
