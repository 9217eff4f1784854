/*
 * Tracks how many seconds the app has run across sessions, keeping the total in PlayerPrefs, and
 * turns player progress into a JSON string and back. That progress lives in the static and
 * singleton fields of other managers. GetProfileString gathers stats, cash, counters, app time, ad
 * and share counts and unlocked theme names. SetProfileString reads the same keys back. The static
 * methods use instance, so Awake must have run before any of them is called.
 */
using UnityEngine;
using System;

public class ProfileManager : MonoBehaviour
{
	public static ProfileManager instance;
	/// <summary>
	/// Loaded in Awake, grown by each frame's delta time, and written back by SaveAppUsage.
	/// </summary>
	public float appUsage;

	void Awake()
	{
		instance = this;
        appUsage = PlayerPrefs.GetFloat("AppUsageSeconds", 0.0f);
	}

    void Update()
    {
        appUsage += Time.deltaTime;
    }

	/// <summary>
	/// Each unlocked theme becomes a key set to true under unlockedThemes; locked themes are left
	/// out, so having none gives an empty object.
	/// </summary>
	public static string GetProfileString()
	{
		JSONObject jSon = new JSONObject();
		JSONObject unlockedThemes = new JSONObject();

		// Stats
		jSon.AddField("bestTime", GameManager.bestTime);
		jSon.AddField("bestOffsetUsed", GameManager.bestOffset);

		// Cash
		jSon.AddField("cash", CashManager.cashValue);

		// Time & Achievements
		jSon.AddField("totalTime", GameManager.instance.totalPlayTime);
		jSon.AddField("totalKnots", GameManager.instance.numUntiedKnots);
		jSon.AddField("totalGames", GameManager.instance.numPlayedGames);
		jSon.AddField("totalAppTime", instance.appUsage);

		// Games Ads
		jSon.AddField("rewardedAdsNum", AdvertisingManager.rewardedAdsNum);

		// Shares
		jSon.AddField("shareNum", ShareScreenshot.shareNum);

		// Themes
		for (int i = 0; i < ThemesManager.allThemes.Length; i++)
		{
			if (ThemesManager.allThemes[i].unlocked)
			{
				unlockedThemes.AddField(ThemesManager.allThemes[i].ThemeName(), true);
			}
		}
		jSon.AddField("unlockedThemes", unlockedThemes);

		return jSon.ToString();
	}

	/// <summary>
	/// A missing key gives null here, which leaves toSet at its local value.
	/// </summary>
	private static void SetValue(JSONObject jSon, ref float toSet)
	{
		if (jSon == null) return;
		toSet = jSon.f;
	}
    private static void SetValue(JSONObject jSon, ref int toSet)
    {
        if (jSon == null) return;
        // The cast truncates toward zero, so 3.9 becomes 3.
        toSet = (int)jSon.f;
    }

	public static void SetProfileString(string data)
	{
        if (data == string.Empty) return;

		JSONObject jSon = new JSONObject(data, -2, false, false);
		// The stats below are copied only when the incoming totalAppTime is greater than local
		// appUsage. For example, 500 against a local 300 overwrites them, while 300 against 500
		// keeps them.
		JSONObject themes = new JSONObject(jSon["unlockedThemes"].ToString(), -2, false, false);

        // Stats
        if (jSon["totalAppTime"].f > instance.appUsage)
        {
            // Stats
            SetValue(jSon["bestTime"], ref GameManager.bestTime);
            SetValue(jSon["bestOffsetUsed"], ref GameManager.bestOffset);
            // Both bestOffset and bestOffsetUsed take the same stored value.
            SetValue(jSon["bestOffsetUsed"], ref GameManager.bestOffsetUsed);

            // Cash
            SetValue(jSon["cash"], ref CashManager.cashValue);
            // The displayed cash is set too, so the view matches the restored value at once.
            SetValue(jSon["cash"], ref CashManager.visualizedCashValue);

            // Time & Achievements
            SetValue(jSon["totalTime"], ref GameManager.instance.totalPlayTime);
            SetValue(jSon["totalKnots"], ref GameManager.instance.numUntiedKnots);
            SetValue(jSon["totalGames"], ref GameManager.instance.numPlayedGames);
            // Taking the larger incoming time means later saves continue from that total.
            SetValue(jSon["totalAppTime"], ref instance.appUsage);
        }

		

		// Themes
		for (int i = 0; i < ThemesManager.allThemes.Length; i++)
		{
			// Listed themes are unlocked even when the stats were skipped; unlisted themes are
			// left as they are.
			if (themes.HasField(ThemesManager.allThemes[i].ThemeName()))
			{
				ThemesManager.allThemes[i].Unlock(false);
			}
		}
	}


    public static TimeSpan GetAppUsage()
    {
        // Saving first makes the stored value match the one returned. The int cast drops
        // fractions, so 3725.8 seconds gives 1:02:05.
        SaveAppUsage();
        return new TimeSpan(0, 0, (int)instance.appUsage);
    }

    void OnDestroy()
    {
        // Keeps the usage counted so far when the object is torn down.
        SaveAppUsage();
    }
    static void SaveAppUsage()
    {
        PlayerPrefs.SetFloat("AppUsageSeconds", instance.appUsage);
        PlayerPrefs.Save();
    }

	public void ResetBestTime()
	{
		GameManager.bestTime = 20f;
	}
}
