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
        Assert.False(GameManager.showTutorial);
    }
}
