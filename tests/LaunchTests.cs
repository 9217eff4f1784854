/*
 * Covers the first launch and the screen setup: the version event, the main menu opening over the
 * moving demo with its music, the launch count in PlayerPrefs, and the frame-rate, debug and
 * version readouts.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void J1_LaunchOpensMainMenuOverTheDemoWithMusicAndCountsLaunches()
    {
        using Session s = new Session().Launch();
        Assert.Contains("Analytics: Game {version=1.0}", s.Output);
        Assert.True(GameManager.showTutorial);
        float y = Camera.main.transform.position.y;
        string shown = s.Do("wait 1", "show");
        Assert.Contains("MusicManager plays Theme_Main", shown);
        Assert.Contains("Open menus: MainMenu", shown);
        Assert.True(Camera.main.transform.position.y > y + 3);
        Assert.Equal(1, PlayerPrefs.GetInt("NumStartGames"));
        s.Do("quit");
        s.Launch();
        Assert.Equal(2, PlayerPrefs.GetInt("NumStartGames"));
        // The second launch raises NumStartGames to 2 and turns the tutorial off.
        Assert.False(GameManager.showTutorial);
    }

    [Fact]
    public void J19_ScreenScalesAndDiagnosticsShow()
    {
        using Session s = new Session().Launch();
        Assert.Contains("Camera Main Camera draws with shader Transparent\nWindow: 450 x 800", s.Output);
        DebugManager.FixedPrint("fixed");
        DebugManager.AddPrint("line");
        string shown = s.Do("wait 0.5", "show");
        Assert.Contains("Canvas scale 1.6\n", shown);
        Assert.Contains("Framerate #00FF0080\n    Fps \"60\"", shown);
        // The fixed text comes first, then the dashed separator, then each added line, with every
        // part ending in " / ".
        Assert.Contains("DebugText \"fixed / ------- / line / \"", shown);
        Assert.Contains("Version \"1.0\"", shown);
        Assert.DoesNotContain("Cover", shown);
        Assert.Equal(Camera.main.transform.position.y - 8, CameraManager.origin.y, 3);
        for (int i = 0; i < 10; i++)
            Engine.Frame(1 / 25f);
        // Ten frames of 1/25 s take the counter from half-alpha green at 60 fps to Unity's yellow
        // at half alpha.
        Assert.Equal(new Color(1, 0.92f, 0.016f, 0.5f), Session.Get<UnityEngine.UI.Image>("Framerate").color);
    }
}
