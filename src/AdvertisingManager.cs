/*
 * Decides when Unity Ads interstitial and rewarded videos may play, and shows them through
 * Advertisement. A session timer counts up in Update while the static allowSessionTimer flag is
 * set. Showing any ad resets the timer and raises numAdShowed, which both lengthens the wait
 * before the next interstitial and picks its placement. A rewarded ad's result comes back later
 * through UnityAds_HandleShowResult, which pays cash only if the caller asked for a reward. A long
 * application pause resets both the counter and the timer.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertisingManager : MonoBehaviour
{
    #region Vars
    public static AdvertisingManager instance;
    public PlayEffect ding;

    /// <summary>
    /// Placement IDs passed to Advertisement: the reward methods use the rewardedVideo one, and
    /// GetInterstitialID chooses between the other two.
    /// </summary>
    private static string unityPlacementID_REV = "rewardedVideo", unityPlacementID_VID = "video", unityPlacementID_VID_Skip = "interstitialVideo";
    /// <summary>
    /// Count of rewarded ad requests, loaded in Awake and saved under RewardedAdsNum on each
    /// ShowRewardedAd call.
    /// </summary>
    public static int rewardedAdsNum;

    public static float interstitialTime = 3; //minutes
    public static float interstitialMaxTime = 15; //minutes

    public float sessionTime;
    public static bool allowSessionTimer;

    private long pausedTime; //time of pause application
    #endregion

    private bool reward = true; //reward of video; false = nothing && true = reward

    /// <summary>
    /// Starts at 1 and grows with each shown ad of either kind; only OnApplicationPause sets it
    /// back to 1.
    /// </summary>
    private int numAdShowed = 1;

    #region Engine
    private void Awake()
    {
        instance = this;

        rewardedAdsNum = PlayerPrefs.GetInt("RewardedAdsNum", 0);

        sessionTime = 0;
        allowSessionTimer = false;
    }

    private void Update()
    {
        if (allowSessionTimer)
            sessionTime += Time.deltaTime;
    }
    #endregion

    #region Interstitial Ads
    public bool AllowInterstitial()
    {
        // The required wait is 60 * min(interstitialTime * numAdShowed, interstitialMaxTime)
        // seconds of sessionTime. With the defaults that is 180 s before the first ad, 360 s
        // before the second, and 900 s once numAdShowed reaches 5.
        return sessionTime >= 60 * Mathf.Min(interstitialTime * numAdShowed, interstitialMaxTime) && IsIntersitialReady();
    }

    private string GetInterstitialID()
    {
        // The first interstitial of a run uses the video placement; later ones use
        // interstitialVideo.
        if (numAdShowed == 1)
            return unityPlacementID_VID;
        else
            return unityPlacementID_VID_Skip;
    }

    public bool IsIntersitialReady()
    {
        // In the editor, readiness is reported as true without asking Advertisement.
        if (Application.isEditor)
            return true;

        return Advertisement.IsReady(GetInterstitialID());
    }

    public void ShowInterstitialAd()
    {
        // Readiness is checked directly here, so the editor shortcut of IsIntersitialReady does
        // not apply.
        if (Advertisement.IsReady(GetInterstitialID()))
        {
            sessionTime = 0;
            Advertisement.Show(GetInterstitialID());
            numAdShowed++;
            UnityAnalyticsIntegration.instance.UA_InterstitialAds();
        }
    }

    public bool IsShowing()
    {
        return false;
    }
    #endregion

    #region Reward Ads
    public void ShowRewardedAd(bool isRewarded = false)
    {
        Debug.Log("Show Video rev:" + isRewarded);
        // Stored for UnityAds_HandleShowResult, which runs later and reads it to decide on the
        // payout.
        reward = isRewarded;
        // The count and its saved value rise before the readiness check, so a request with no
        // ready ad still counts.
        rewardedAdsNum++;
        PlayerPrefs.SetInt("RewardedAdsNum", rewardedAdsNum);

        if (Advertisement.IsReady(unityPlacementID_REV))
        {
            UnityAds_ShowRewardedAd();
            // Analytics tag is CONT when no reward was asked for and EARN when it was.
            UnityAnalyticsIntegration.instance.UA_RewardedAds(!isRewarded ? "CONT" : "EARN");
        }
    }

    public bool IsRewardedReady()
    {
        if (Application.isEditor)
            return true;

        return Advertisement.IsReady(unityPlacementID_REV);
    }

    public void UnityAds_ShowRewardedAd()
    {
        if (Advertisement.IsReady(unityPlacementID_REV))
        {
            // Rewarded views also count toward numAdShowed and reset sessionTime, so they push
            // back the next interstitial.
            numAdShowed++;
            sessionTime = 0;
            ShowOptions options = new ShowOptions
            {
                resultCallback = UnityAds_HandleShowResult
            };
            Advertisement.Show(unityPlacementID_REV, options);
        }
    }

    private void UnityAds_HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only a finished view with reward set adds 500 cash; the ding then plays after
                // 0.2 s.
                if(reward)
                {
                    CashManager.Add(500);
                    ding.PlayDelayed(0.2f);
                }
                if (GameServiceManager.instance)
                    GameServiceManager.instance.SaveStatus();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    #endregion

    #region Get pauses
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            pausedTime = Utility.GetTime();
        }
        else
            if (pausedTime > 0 && Utility.CalcTime(pausedTime, Utility.GetTime()) > 30 * 60)
        {
            numAdShowed = 1;
            sessionTime = 0;
        }
    }
    #endregion
}
