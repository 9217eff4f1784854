/*
 * Checks what the game does with files fetched at launch: the version file's ad timings and update
 * prompt, the self-ad banner, and the quiet path when those files are missing. Launches repeat on
 * one Session so that the saved launch count and the prompt counter carry over. The last test
 * changes a process-wide variable, which stays contained only because Session turns off test
 * parallelization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class WebTests
{
    [Fact]
    public void J10_VersionFileSetsAdTimesAndAsksToUpdateAgainAfterThreeLaunches()
    {
        using Session s = new Session().Launch();
        // A tenth of a second lets the fetch finish, after which the version file has set the
        // interstitial timings to 4 and 12.
        s.Do("wait 0.1");
        Assert.Equal(4, AdvertisingManager.interstitialTime);
        Assert.Equal(12, AdvertisingManager.interstitialMaxTime);
        // The first launch never asks to update; the second one shows the prompt.
        Assert.DoesNotContain("UpdatePanel", s.Do("show", "quit"));
        Assert.Contains("UpdateText \"A new version is out\"", s.Launch().Do("show"));
        // Escape dismisses the prompt and stores 3 in AskUpdate. The next two launches stay quiet,
        // and the prompt returns on the third launch after the dismissal.
        Assert.DoesNotContain("UpdatePanel", s.Do("key Escape", "show", "quit"));
        Assert.Equal(3, PlayerPrefs.GetInt("AskUpdate"));
        Assert.DoesNotContain("UpdatePanel", s.Launch().Do("show", "quit"));
        Assert.DoesNotContain("UpdatePanel", s.Launch().Do("show", "quit"));
        Assert.Contains("UpdatePanel", s.Launch().Do("show"));
        // Choosing to update opens the store address, closes the panel and leaves the counter at
        // 3.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.PrileTix.VALRETIX", s.Do("click Update OpenStore"));
        Assert.False(UpdateManager.isShowing);
        Assert.Equal(3, PlayerPrefs.GetInt("AskUpdate"));
    }

    [Fact]
    public void J11_BannerFromTheFourthLaunchShowsAnEligibleAdAndCloses()
    {
        using Session s = new Session();
        // The seed set in before overrides Launch's fixed seed 7. Across the eight seeds exactly
        // the two eligible banners appear, and no others.
        HashSet<string> chosen = new HashSet<string>();
        for (int seed = 0; seed < 8; seed++)
        {
            // Saving NumStartGames as 3 makes this the fourth launch, which shows the banner. With
            // 2 saved it stays hidden.
            s.Launch(() => { PlayerPrefs.SetInt("NumStartGames", 3); UnityEngine.Random.InitState(seed); });
            string shown = s.Do("wait 0.1", "show");
            Assert.Contains("    AdsPanel\n      ImagePanel [", shown);
            chosen.Add(Program.Find("ImagePanel").GetComponent<UnityEngine.UI.Image>().sprite.name);
        }
        Assert.Equal(new HashSet<string> { "marbles_l.png", "lanterns_l.png" }, chosen);
        // Escape closes the banner and removes its object, leaving only the main menu open.
        Assert.Contains("Open menus: MainMenu\n", s.Do("key Escape", "show"));
        Assert.False(SelfAdsManager.selfAdsShowing || Program.Find("SelfAds"));
        s.Launch(() => { PlayerPrefs.SetInt("NumStartGames", 3); UnityEngine.Random.InitState(1); });
        Assert.Matches("OpenURL: (market://details\\?id=com.example.marbles|https://play.google.com/store/apps/details\\?id=com.example.lanterns)\n",
            s.Do("wait 0.1", "click SelfAds OpenStore"));
        s.Launch(() => PlayerPrefs.SetInt("NumStartGames", 2));
        Assert.DoesNotContain("AdsPanel", s.Do("wait 0.1", "show"));
        // Starting a round at once on an eligible launch keeps the banner from appearing at all.
        s.Launch(() => PlayerPrefs.SetInt("NumStartGames", 3));
        Assert.DoesNotContain("AdsPanel", s.Do("click MenuManager Reset 0.2", "wait 0.1", "show"));
        Assert.False(Program.Find("SelfAds"));
    }

    [Fact]
    public void J10_J11_MissingServerFilesLeaveUpdateAndBannerQuiet()
    {
        // WWW_ROOT points at an empty folder, so every fetched file is missing. The finally block
        // clears the variable and deletes the folder, so later tests read the usual files.
        string empty = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("WWW_ROOT", empty);
        try
        {
            using Session s = new Session().Launch(() => { PlayerPrefs.SetInt("NumStartGames", 5); PlayerPrefs.SetInt("StoreVersion", 1); });
            // After a second only the connection error is printed. No banner or update panel
            // appears, and StoreVersion keeps its saved 1.
            string shown = s.Do("wait 1", "show");
            Assert.Contains("Cannot connect to destination host", shown);
            Assert.DoesNotContain("AdsPanel", shown);
            Assert.DoesNotContain("UpdatePanel", shown);
            Assert.Equal(1, PlayerPrefs.GetInt("StoreVersion"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_ROOT", null);
            Directory.Delete(empty);
        }
    }
}
