/*
 * Fetches a JSON file of per-store version numbers and saves the number for the configured store
 * in PlayerPrefs. It uses that number to decide when to prompt the player to update. Awake
 * publishes the component as a static instance, which the static NeedUpdate and GetStoreUrl read.
 * Start launches the download and restores the saved version and prompt counter. The same response
 * can also change the advertising interstitial timings.
 */
using System.Collections;
using UnityEngine;

public class CheckVersion : MonoBehaviour
{
    public enum Orientation { Lanscape, Portrait }
    public enum Store { GooglePlay, Amazon, iTunes, WebGL, Standalone }
	public enum StoreType { web, app }
    public string bundleID = string.Empty;
	public int tier = 0;
	public Orientation orientation = Orientation.Lanscape;
	public Store store = Store.GooglePlay;

	public int actualVersion = 0;

	public static string googlePlayStore_app = "market://details?id=com.PrileTix.VALRETIX";
	public static string googlePlayStore_web = "https://play.google.com/store/apps/details?id=com.PrileTix.VALRETIX";

	public static string amazonStore_app = "amzn://apps/android?asin=YOUR_AMAZON_ASIN";
	public static string amazonStore_web = "http://www.amazon.com/PrileTix-VALRETIX/dp/YOUR_AMAZON_ASIN/";

	public static string webGL_app = "http://www.priletix.com/valretix";
	public static string webGL_web = "http://www.priletix.com/valretix";

	public static string standalone_app = "http://www.priletix.com/valretix";
	public static string standalone_web = "http://www.priletix.com/valretix";

	public static string iTunesStore_app = "https://itunes.apple.com/us/app/valretix/idYOUR_ITUNES_APP_ID?l=it&ls=1&mt=8";
	public static string iTunesStore_web = "https://itunes.apple.com/us/app/valretix/idYOUR_ITUNES_APP_ID?l=it&ls=1&mt=8";

	public static CheckVersion instance;
    public static int storeVersion = 0;
	/// <summary>
	/// Counts down the NeedUpdate calls left before the prompt may show, and is persisted under the
	/// AskUpdate key.
	/// </summary>
	private static int askUpdate = 0;

    private void Awake()
    {
        instance = this;
    }

	private void Start ()
	{
        // The coroutine runs only up to its first yield here, so the saved version and counter
        // below are restored before the response is compared with them.
        StartCoroutine (LoadVersion ());
		storeVersion = PlayerPrefs.GetInt ("StoreVersion", 0);
		askUpdate = PlayerPrefs.GetInt ("AskUpdate", 0);
	}

	private IEnumerator LoadVersion ()
	{

		string url = "http://www.priletix.com/utils/valretix_version.html";

		WWW www = new WWW (url);

		yield return www;

		if (!string.IsNullOrEmpty (www.error))
		{
			// Connection error, re-try after a time.
			Debug.Log (www.error);
			// On a connection error it waits two minutes and starts a fresh coroutine, so it
			// retries until a download succeeds.
			yield return new WaitForSeconds (2 * 60);
			StartCoroutine (LoadVersion ());
		}
		else
		{
			int version = 0;
			string jsonString = www.text;
			JSONObject j = new JSONObject (jsonString);

			float t = j ["AdsTime"].f;
			// Only a positive AdsTime overrides the ad timings, and AdsTimeMax is applied only
			// together with it.
			if (t > 0)
			{
				AdvertisingManager.interstitialTime = t;
				AdvertisingManager.interstitialMaxTime = j ["AdsTimeMax"].f;
			}

			switch (store) 
			{
			case Store.Amazon: version = (int) j ["AMAZON"].f; break;
			case Store.GooglePlay: version = (int) j ["GOOGLEPLAY"].f; break;
			case Store.iTunes: version = (int) j ["ITUNES"].f; break;
			case Store.WebGL: version = (int) j ["WEBGL"].f; break;
			case Store.Standalone: version = (int) j ["STANDALONE"].f; break;
			}

			// A newer store version than the saved one clears the counter, so the next NeedUpdate
			// call drops it to -1 and can prompt at once.
			if (storeVersion < version) 
			{
				askUpdate = 0; // reset update counter
			}

			storeVersion = version;
			PlayerPrefs.SetInt ("StoreVersion", storeVersion);
		}
    }

	public static bool NeedUpdate()
	{
		// Every call consumes one step; after SetUpdateRequest sets 3, the first two calls return
		// false (2, 1), and the third returns true (0) if the store version exceeds actualVersion.
		askUpdate--;
		PlayerPrefs.SetInt ("AskUpdate", askUpdate);

		if(instance)
			return askUpdate <= 0 && storeVersion > instance.actualVersion;
		else
			return false;
	}

	public static void SetUpdateRequest()
	{
		askUpdate = 3;
		PlayerPrefs.SetInt ("AskUpdate", askUpdate);
	}

	public static string GetStoreUrl(StoreType type)
	{	
		switch (instance.store) {
		case Store.GooglePlay: 
			{
				// The app link is returned only when the store app is installed; otherwise the web
				// link is used.
				if (type == StoreType.app && MobileUtility.GoogleStoreInstalled ()) {
					return googlePlayStore_app;
				} else {
					return googlePlayStore_web;
				}
			}
		case Store.Amazon: 
			{
				if (type == StoreType.app && MobileUtility.AmazonStoreInstalled ()) {
					return amazonStore_app;
				} else {
					return amazonStore_web;
				}
			}
		case Store.WebGL: 
			{
				if (type == StoreType.app) {
					return webGL_app;
				} else {
					return webGL_web;
				}
			}
		case Store.iTunes: 
			{
				if (type == StoreType.app) {
					return iTunesStore_app;
				} else {
					return iTunesStore_web;
				}
			}
		case Store.Standalone:
			{
				if (type == StoreType.app) {
					return standalone_app;
				} else {
					return standalone_web;
				}
			}
		default:
			return string.Empty;
		}
	}
}
