using Xunit;

public class JobTests
{
    [Fact]
    public void StartShowsTheWindowConnectedPadAndSceneValues()
    {
        var show = Host.Shows("show")[0];
        Assert.StartsWith("701x700 fps 62 time 0\n", show);
        foreach (var line in new[] { "text TextMessage Status：接続済", "text TextLaserWidthValue 50%", "text TextNotesThickValue 10px",
            "text TextTransparencyValue 0%", "text TextProcessIntervalValue 16ms", "control HsInputField 360 (locked)" })
        {
            Assert.Contains(line + "\n", show);
        }
        foreach (var lane in "PYBGRO") Assert.Contains($"text TextCounter{lane} 0\n", show);
    }
}
