/*
 * Checks the outside services through the lines they print: interstitial pacing over session time,
 * rewarded ads paying coins or a continue, sign-in with achievements, the leaderboard and a saved
 * profile, the rate screen, sharing, links, analytics events and profile merging. LoseRound starts
 * a round, presses Alpha1 and waits for the end menu.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests
{
    static void LoseRound(Session s)
    {
        s.Do("click MenuManager Reset 0.2", "wait 1", "key Alpha1");
        s.WaitFor(() => MenuManager.instance.currentMenu);
    }

    [Fact]
    public void J8_InterstitialAfterTheIntervalRewardedPaysAdContinueUnpaidAndReadiness()
    {
        using Session s = Session.Returning(before: () => Advertisement.unready.Add("rewardedVideo"));
        LoseRound(s);
        // The first loss, early in the session, shows no interstitial.
        Assert.DoesNotContain("Ad shown", s.Output);
        s.Do("wait 240");
        LoseRound(s);
        // After 240 s more, the next loss shows the video placement and reports it.
        Assert.Contains("Ad shown: video\nAnalytics: UA_InterstitialAds {value=1}", s.Output);
        // While rewardedVideo is unready the reward button is nearly invisible; once it is ready,
        // the button turns interactable within a second.
        Assert.True(Program.Find("RewardButton").GetComponent<CanvasGroup>().alpha < 0.1f);

        Advertisement.unready.Clear();
        s.Do("wait 1");
        Assert.True(Program.Find("RewardButton").GetComponent<UnityEngine.UI.Button>().interactable);
        int cash = CashManager.cashValue;
        string ad = s.Do("click AdvertisingManager ShowRewardedAd true", "wait 1");
        Assert.Contains("Ad shown: rewardedVideo", ad);
        Assert.Contains("Analytics: UA_RewardedAds {value=1, type=EARN}", ad);
        // A finished rewarded ad called with true pays 500 coins and is tagged EARN.
        Assert.Equal(cash + 500, CashManager.cashValue);

        cash = CashManager.cashValue;
        s.Do("click MenuManager Reset 0.2", "wait 1");
        s.PlayUntil(6);
        s.WaitFor(() => MenuManager.instance.currentMenu);
        int from = s.Output.Length;
        s.Do("click AdHelp GetHelp", "wait 2");
        s.WaitFor(() => MenuManager.instance.currentMenu);
        s.Do("wait 1");
        ad = s.Output.Substring(from);
        Assert.Contains("Analytics: UA_RewardedAds {value=1, type=CONT}", ad);
        // A continue paid by an ad is tagged CONT and shows no interstitial, and the round still
        // pays its coins as the rounded untied count.
        Assert.DoesNotContain("Ad shown: video", ad);
        Assert.Equal(cash + Mathf.RoundToInt(WeaveManager.instance.untiedNodePerGame), CashManager.cashValue);
    }

    [Fact]
    public void AdvertisingManager_IntervalGrowsPerAdAndResetsOnlyAfterHalfAnHourAway()
    {
        using Session s = new Session().Launch();
        AdvertisingManager ads = AdvertisingManager.instance;
        s.Do("wait 0.1");
        ads.sessionTime = 250;
        // With 250 s of session time, the first interstitial is allowed.
        Assert.True(ads.AllowInterstitial());
        Assert.Contains("Ad shown: video", s.Do("click AdvertisingManager ShowInterstitialAd"));
        ads.sessionTime = 470;
        // After one ad, 470 s is too soon but 490 s allows the next, and the placement alternates
        // from video to interstitialVideo.
        Assert.False(ads.AllowInterstitial());
        s.Do("background", "wait 600", "foreground");
        // 600 s in the background keeps sessionTime; 1900 s clears it to 0, and the next ad is
        // video again.
        Assert.Equal(470, ads.sessionTime);
        ads.sessionTime = 490;
        Assert.True(ads.AllowInterstitial());
        Assert.Contains("Ad shown: interstitialVideo", s.Do("click AdvertisingManager ShowInterstitialAd"));
        s.Do("background", "wait 1900", "foreground");
        Assert.Equal(0, ads.sessionTime);
        Assert.Contains("Ad shown: video", s.Do("click AdvertisingManager ShowInterstitialAd"));
    }

    [Fact]
    public void J9_PromptOnceSignInLoadsTheSavedProfileAndReportsGoOut()
    {
        using Session s = Session.Returning(best: 30);
        Assert.Contains("Open menus: MainMenu, ConnectGameServices", s.Do("click MenuManager Reset 0.2", "show"));
        // No achievement is reported before sign-in.
        Assert.DoesNotContain("achievement", s.Output);
        string signIn = s.Do("click GameManager Authenticate", "click MenuManager RemoveMenu ConnectGameServices");
        Assert.Contains("Game service: signed in", signIn);
        Assert.Contains("achievement ACHIEVEMENT_ID_25_SECONDS 100%", signIn);
        // A best of 30 completes the 25-second achievement at 100% and not the 50-second one.
        Assert.DoesNotContain("50_SECONDS", signIn);
        LoseRound(s);
        s.Do("click AdHelp RefuseHelp");
        Assert.Contains("Game service: saved game profile written", s.Output);
        // The leaderboard score is the round time in hundredths cut to long, so 12.345 s gives
        // 1234.
        Assert.Contains("Game service: score " + (long)(GameManager.globalTime * 100) + " on LEADERBOARD_ID_BEST_SCORE", s.Output);
        // A rewarded ad also writes the saved profile.
        Assert.Contains("saved game profile written", s.Do("click AdvertisingManager ShowRewardedAd true"));
        Assert.Contains("Game service: leaderboard\nGame service: achievements list", s.Do("click GameManager OpenLeaderboard", "click GameManager OpenAchiements"));
        s.Do("wait 1", "click MenuManager Reset 0.2");
        // After sign-in, Reset no longer opens ConnectGameServices.
        Assert.Contains("Open menus: \n", s.Do("show"));
        s.Do("quit");

        // Deleting PlayerPrefs.json clears the local data, so the relaunch starts with a best of 0
        // until sign-in loads the saved profile back.
        File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
        s.Launch();
        Assert.Equal(0, GameManager.bestTime);
        s.Do("click GameManager Authenticate");
        Assert.Equal(30, GameManager.bestTime);
        Assert.Equal(500, CashManager.cashValue);
    }

    [Fact]
    public void J12_RateScreenOnceFromTheFourthLaunchAndRatePanelOnlyBeforeRating()
    {
        using Session s = Session.Returning(best: 25, launches: 3);
        // With three earlier launches, this fourth one opens Rate over MainMenu.
        Assert.Contains("Open menus: MainMenu, Rate", s.Do("show"));
        AltOptionManager.instance.panels[0].probability = 1;
        AltOptionManager.instance.CheckPanels();
        // Setting the first panel's probability to 1 makes CheckPanels show RatePanel.
        Assert.True(Program.Find("RatePanel").activeSelf);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.PrileTix.VALRETIX", s.Do("click MenuManager RateStore"));
        AltOptionManager.instance.CheckPanels();
        // After rating in the store the panel stays hidden, and the next launch opens no Rate
        // menu.
        Assert.False(Program.Find("RatePanel").activeSelf);
        s.Launch();
        Assert.Contains("Open menus: MainMenu\n", s.Do("show"));
    }

    [Fact]
    public void J13_ShareTextAndScoreScreenshotOpenTheShareSheet()
    {
        using Session s = Session.Returning(best: 12.345f);
        string text = s.Do("click MenuManager Share", "wait 0.1");
        // The best of 12.345 appears with two decimals, as 12.34, in the share text.
        Assert.Contains("Android: currentActivity.startActivity(android.content.Intent.createChooser(android.content.Intent{setAction(ACTION_SEND), putExtra(EXTRA_TEXT, Hey, I'm playing this cool new game #VALRETIX. Check it out, I bet you can't beat my high score of 12.34! --> https://play.google.com/store/apps/details?id=com.PrileTix.VALRETIX), setType(text/plain)}, Sharing is caring...))", text);
        GameManager.globalTime = 7.891f;
        string score = s.Do("click ShareScreenshot Share", "wait 0.1");
        string file = Path.Combine(Application.persistentDataPath, "toShare.jpg");
        Assert.True(File.Exists(file));
        // The screenshot share saves toShare.jpg under persistentDataPath and attaches it by file
        // URI.
        Assert.Contains("putExtra(EXTRA_STREAM, android.net.Uri.parse(file://" + file + ")), putExtra(EXTRA_TEXT, I just scored 7.89 seconds on #VALRETIX!", score);
        Assert.Contains("Analytics: Share {value=7.891}", score);
        // Two shares bring shareNum to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("shareNum"));
    }

    [Fact]
    public void J14_LinksOpenTheirWebAddresses()
    {
        using Session s = Session.Returning();
        string opened = s.Do("click MenuManager OpenSite https://example.org/", "click MenuManager OpenStore", "click MenuManager SendEmail",
            "click MenuManager OpenTwitter", "click MenuManager OpenTwitterPrileTix", "click MenuManager OpenFacebook",
            "click MenuManager OpenItunes", "click MenuManager OpenPlayStore");
        Assert.Contains("OpenURL: https://example.org/", opened);
        Assert.Contains("OpenURL: mailto:support@studio.example?subject=VALRETIX 1v0&body=", opened);
        // Split yields one more piece than there are matches, so these counts show that both
        // twitter links open the same address and that two of the store links open the same store
        // page.
        Assert.Equal(2, opened.Split("OpenURL: https://twitter.com/ExampleStudio").Length - 1);
        Assert.Contains("OpenURL: https://www.facebook.com/000000000000000", opened);
        Assert.Contains("OpenURL: https://itunes.apple.com/us/app/valretix/", opened);
        Assert.Equal(2, opened.Split("OpenURL: https://play.google.com/store/apps/details?id=com.PrileTix.VALRETIX").Length - 1);
    }

    [Fact]
    public void J16_AnalyticsEventsGoOutFromWhereTheGameSendsThem()
    {
        using Session s = Session.Returning();
        Assert.Contains("Analytics: Game {version=1.0}", s.Output);
        Assert.Contains("Analytics: UA_RewardedAds {value=1, type=EARN}", s.Do("click AdvertisingManager ShowRewardedAd true", "wait 2"));
        // Releasing the pointer on Theme_1 unlocks theme 1 and reports it.
        Assert.Contains("Analytics: UnlockTheme {themeNum=1}", s.Do("pointerup Theme_1"));
        Assert.Contains("Analytics: Share {value=0}", s.Do("click MenuManager Share"));
        LoseRound(s);
        // A round lost at once reports its time with nodes=0.
        Assert.Contains("Analytics: Game {value=" + GameManager.globalTime + ", nodes=0}", s.Do("click AdHelp RefuseHelp"));
    }

    [Fact]
    public void J17_ProfileCountsUsageAndGoesOutAndBackIn()
    {
        using Session s = Session.Returning(best: 5);
        s.Do("wait 2", "quit");
        // Two seconds of play followed by a quit store about 2 s of app usage.
        Assert.InRange(PlayerPrefs.GetFloat("AppUsageSeconds"), 2, 2.1f);
        s.Launch(() => PlayerPrefs.SetInt("Theme_THEME 3", 1));
        string profile = ProfileManager.GetProfileString();
        Assert.Contains("\"bestTime\":5", profile);
        // The profile JSON holds the best time and each unlocked theme, here BASIC and THEME 3.
        Assert.Contains("\"unlockedThemes\":{\"BASIC\":true,\"THEME 3\":true}", profile);

        ProfileManager.SetProfileString(profile.Replace("\"bestTime\":5", "\"bestTime\":50").Replace("THEME 3", "THEME 4"));
        // A profile with the same 2 s of usage does not raise bestTime to 50, but it still unlocks
        // THEME 4, entry 5 of allThemes.
        Assert.Equal(5, GameManager.bestTime);
        Assert.True(ThemesManager.allThemes[5].unlocked);
        ProfileManager.SetProfileString(profile.Replace("\"bestTime\":5", "\"bestTime\":50").Replace("\"totalAppTime\":2", "\"totalAppTime\":99"));
        Assert.Equal(50, GameManager.bestTime);
        // A profile with 99 s of usage wins: bestTime becomes 50 and app usage 99 or just over.
        Assert.InRange(ProfileManager.instance.appUsage, 99, 100);
        s.Do("click ProfileManager ResetBestTime");
        // ResetBestTime sets the best time to 20.
        Assert.Equal(20, GameManager.bestTime);
    }
}
