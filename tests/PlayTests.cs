using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PlayTests
{
    [Fact]
    public void J3_try()
    {
        using Session s = new Session().Launch(() =>
        {
            PlayerPrefs.SetInt("ShowTutorial", 0);
            PlayerPrefs.SetInt("CashValue", 2000);
            Advertisement.ready = false;
        });
        s.Do("click MenuManager Reset 0.2", "wait 1");
        System.Console.Error.WriteLine("cash " + CashManager.cashValue + " best " + GameManager.bestTime);
        string round = s.Untie();
        for (int i = 0; i < 25 && GameManager.inGame; i++)
            round += s.Untie();
        for (int i = 0; i < 200 && !MenuManager.instance.currentMenu; i++) s.Do("wait 0.1");
        round += s.Do("wait 1", "show");
        round += "time " + GameManager.globalTime + " offset " + Mover.offset + "\n";
        round += s.Do("click AdHelp GetHelp", "wait 0.5", "show");
        round += "time " + GameManager.globalTime + " offset " + Mover.offset + "\n";
        round += s.Do("wait 1.5", "show");
        for (int i = 0; i < 25 && GameManager.inGame; i++)
            round += s.Untie();
        round += "time " + GameManager.globalTime + " offset " + Mover.offset + "\n";
        round += s.Do("wait 20", "show");
        System.Console.Error.WriteLine(round);
    }
}
