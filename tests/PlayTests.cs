/*
 * Plays rounds from Reset onward and checks the clock, the best-time marker, the speed-up, the
 * score screen, the coin payout, the coin and ad continues, and the tutorial's steps and idle
 * trigger. NoTutorial gives a returning player whose rounds start straight from the menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static Session NoTutorial(int cash = 0, float best = 0)
    {
        return Session.Returning(best, cash, before: () =>
        {
            // With PreAuthenticated set, Reset opens no ConnectGameServices prompt, so J2 expects
            // an empty menu list.
            PlayerPrefs.SetInt("PreAuthenticated", 1);
            Advertisement.unready.Add("rewardedVideo");
        });
    }

    [Fact]
    public void J2_RoundRunsFromFirstSwapToScoreScreenWithTimeBestAndCoins()
    {
        using Session s = NoTutorial(best: 3);
        Assert.Contains("Open menus: \n", s.Do("click MenuManager Reset 0.2", "wait 1", "show"));
        Assert.False(GameManager.started);
        float line = Session.Get<RectTransform>("BestLine").anchoredPosition.y;
        // Reset alone leaves the round unstarted; the first untie starts it.
        s.Untie();
        Assert.True(GameManager.started);
        float speed = DifficultManager.instance.velocity;
        s.PlayUntil(3.5f);
        string shown = s.Do("show");
        Assert.Contains("BestLabel_Panel", shown);
        Assert.Contains("ActualTime_Sec \"3\"", shown);
        // The best-time line moves down as the round approaches the best of 3 s.
        Assert.True(Session.Get<RectTransform>("BestLine").anchoredPosition.y < line);
        s.PlayUntil(8);
        // By 8 s the best of 3 is passed and its label is gone.
        Assert.DoesNotContain("BestLabel_Panel", s.Do("show"));
        Assert.True(DifficultManager.instance.velocity > speed);
        s.WaitFor(() => !GameManager.inGame);
        Assert.Contains(EndAnimation.instance.pin, p => p.childCount > 0);
        s.WaitFor(() => MenuManager.instance.currentMenu);
        float untied = WeaveManager.instance.untiedNodePerGame, time = GameManager.globalTime;
        Assert.True(untied > 0 && time > 8);
        shown = s.Do("wait 1", "show");
        Assert.Contains("Open menus: Score", shown);
        Assert.Contains("ScoreTime_Sec \"" + (int)time + "\"", shown);
        Assert.Contains("NewBest", shown);
        // Analytics gets the exact float time and the untied count cut to int, while the coins get
        // the count rounded: an untied count of 12.6 gives nodes=12 and 13 coins.
        Assert.Contains("Analytics: Game {value=" + time + ", nodes=" + (int)untied + "}", s.Output);
        Assert.Equal(Mathf.RoundToInt(untied), CashManager.cashValue);
        Assert.Equal(time, PlayerPrefs.GetFloat("BestTime"));

        s.Do("click MenuManager Reset 0.2", "wait 1", "tap 450 100");
        Assert.False(GameManager.started);
        // A tap at 450,100 leaves the round unstarted, while a tap at 375,100 swaps and starts it.
        Assert.Contains("Sound Swap", s.Do("tap 375 100"));
        Assert.True(GameManager.started);
        s.WaitFor(() => MenuManager.instance.currentMenu);
        shown = s.Do("wait 1", "show");
        Assert.Contains("RecordTime_Sec \"" + (int)time + "\"", shown);
        Assert.DoesNotContain("NewBest", shown);
    }

    [Fact]
    public void J2_ClockShowsInTheNextRoundWhenTheRoundEndsUnderTheBestLabel()
    {
        using Session s = NoTutorial(best: 1);
        s.Do("click MenuManager Reset 0.2", "wait 1", "key Alpha1", "wait 1.3");
        // At 1.3 s, with the best at 1 s, the clock panel sits at alpha 0.
        Assert.Contains("Time_Panel alpha 0.00", s.Do("show"));
        s.Do("click MenuManager AddMenu Pause", "click MenuManager ShowMenu MainMenu", "click MenuManager ResetMainMenu 0.2", "wait 1");
        string shown = s.Do("click MenuManager Reset 0.2", "wait 1", "show");
        // Back from the main menu, the next round shows the clock at full and no best label.
        Assert.Contains("Time_Panel\n", shown);
        Assert.DoesNotContain("BestLabel_Panel", shown);
    }

    [Fact]
    public void J3_CoinContinueTakes1500AndRewindsAboutTwoSeconds()
    {
        using Session s = NoTutorial(cash: 2000);
        s.Do("click MenuManager Reset 0.2", "wait 1");
        s.PlayUntil(6);
        s.WaitFor(() => MenuManager.instance.currentMenu);
        string shown = s.Do("wait 1", "show");
        Assert.Contains("Open menus: AdHelp", shown);
        // With 2000 coins the continue costs 1500 and leaves 500; the Life bar reads fill 0.6 one
        // second in.
        Assert.Contains("Coins \"Go on for 1500 coins\"", shown);
        Assert.Contains("Life fill 0.6", shown);
        float time = GameManager.globalTime, offset = Mover.offset;
        s.Do("click AdHelp GetHelp", "wait 1.2");
        Assert.Equal(500, CashManager.cashValue);
        // The continue rewinds the clock by 1.4 to 2.2 s, moves Mover back and keeps the game
        // going.
        Assert.InRange(GameManager.globalTime, time - 2.2f, time - 1.4f);
        Assert.True(Mover.offset < offset && GameManager.inGame);
        s.Do("wait 1");
        Assert.True(Mover.IsMoving() && GameManager.globalTime > time - 1.2f);
    }

    [Fact]
    public void J3_AdContinueOfferedAndItsCountdownEndingGivesTheScore()
    {
        using Session s = Session.Returning();
        s.Do("click MenuManager Reset 0.2", "wait 1");
        s.PlayUntil(6);
        s.WaitFor(() => MenuManager.instance.currentMenu);
        Assert.Contains("Ads \"Watch a video to go on\"", s.Do("wait 0.1", "show"));
        // The ad offer is still open at 2.6 s and gives way to the Score screen by 3.2 s, with the
        // game's analytics event sent.
        Assert.Contains("Open menus: AdHelp", s.Do("wait 2.5", "show"));
        string shown = s.Do("wait 0.6", "show");
        Assert.Contains("Open menus: Score", shown);
        Assert.Contains("Analytics: Game", shown);
    }

    [Fact]
    public void J18_TutorialAtFirstPlayStepsAfterEachAnimationAndStartsTheGame()
    {
        using Session s = new Session().Launch();
        Assert.Contains("TutorialPanel", s.Do("click MenuManager Reset 0.2", "wait 0.5", "show"));
        s.Do("key Alpha1", "click TutorialPanel ContinueTutorial");
        Assert.False(GameManager.started);
        s.Do("wait 1", "click TutorialPanel ContinueTutorial", "click TutorialPanel ContinueTutorial");
        Assert.False(GameManager.started);
        // After four continues spread over two one-second waits, the game runs and the tutorial is
        // over; the earlier continues do not start it.
        s.Do("wait 1", "click TutorialPanel ContinueTutorial");
        Assert.True(GameManager.started && GameManager.inGame && !GameManager.inTutorial);
        Assert.DoesNotContain("TutorialPanel", s.Do("click TutorialPanel Disable", "show"));
    }

    [Theory]
    [InlineData(0, 5)]
    [InlineData(30, 10)]
    public void J18_TutorialShowsItselfAfterIdleBeforeTheFirstMove(float best, float idle)
    {
        using Session s = NoTutorial(best: best);
        // The panel shows after 5 s idle with no best and after 10 s with a best of 30, and each
        // case is checked half a second before and half a second after that time.
        Assert.DoesNotContain("TutorialPanel", s.Do("click MenuManager Reset 0.2", "wait " + (idle - 0.5f), "show"));
        Assert.Contains("TutorialPanel", s.Do("wait 1", "show"));
    }
}
