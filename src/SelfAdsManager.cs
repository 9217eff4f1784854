/*
 * Shows a promotion for another app. After enough launches, LoadAdsDetails downloads a JSON list
 * and keeps the entries this store can link to that are not this app, not installed and of a
 * matching tier. It picks one at random, and LoadPicture fetches its image, waits for the main
 * scene and shows the panel unless a game is running. Close and OpenStore both destroy the object,
 * and selfAdsShowing tells other code whether the panel is up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SelfAdsManager : MonoBehaviour
{

	public static SelfAdsManager instance;
	private Image imagePlane;
	private GameObject adsPanel;
    /// <summary>
    /// Stays empty until an ad is chosen, so calling OpenStore before then only closes.
    /// </summary>
    private string selectedAdsUrl = string.Empty;
    private GameAds selectedAds;

    public static bool selfAdsShowing = false;

    private bool firstTime;

	void Awake ()
	{
		instance = this;

		// The panel must be the first child; LoadPicture is what activates it.
		adsPanel = transform.GetChild(0).gameObject;
		imagePlane = Utility.RecursiveSearch(transform, "ImagePanel").GetComponent<Image>();

		// The first four launches (counts 0 to 3) load no ads.
		firstTime = PlayerPrefs.GetInt("NumStartGames", 0) < 4;

		if (! firstTime)
		{
			StartCoroutine(LoadAdsDetails());
		}
	}
	
	IEnumerator LoadAdsDetails()
	{
		WWW www = new WWW("https://www.selfads.example/utils/selfads/details.html");
		yield return www;
		if (!string.IsNullOrEmpty(www.error) )
		{
			Debug.Log(www.error);
			yield break;
		}

		// The response must be a top-level array; each element is read by index.
		JSONObject jSon = new JSONObject(www.text, -2, false, false);
		ArrayList activeGameAds = new ArrayList();

		for (int j = 0; j < jSon.Count; j++)
		{
			GameAds newAds = new GameAds();
			newAds.bundleID = jSon[j]["bundleID"].str;
			newAds.img_Url_l = jSon[j]["img_Url_L"].str;
			newAds.img_Url_p = jSon[j]["img_Url_P"].str;
			newAds.GooglePlay_Url = jSon[j]["GooglePlay_Url"].str;
			newAds.GooglePlay_Mrk = jSon[j]["GooglePlay_Mrk"].str;
			newAds.Amazon_Url = jSon[j]["Amazon_Url"].str;
			newAds.Amazon_Mrk = jSon[j]["Amazon_Mrk"].str;
			newAds.iTunes_Url = jSon[j]["iTunes_Url"].str;
			newAds.iTunes_Mrk = jSon[j]["iTunes_Mrk"].str;
			newAds.WindowsStore_Url = jSon[j]["WindowsStore_Url"].str;
			newAds.WindowsStore_Mrk = jSon[j]["WindowsStore_Mrk"].str;
			newAds.siteUrl = jSon[j]["site_Url"].str;
			newAds.tier = (int)jSon[j]["Tier"].n;
			bool eligible = false;

			if (CheckVersion.instance == null) break;
			switch (CheckVersion.instance.store)
			{
				case CheckVersion.Store.GooglePlay:
					eligible = newAds.GooglePlay_Url != string.Empty;
					newAds.appStoreUrl = newAds.GooglePlay_Url;
					// For each store, a non-empty Mrk value replaces Url as the link opened. Any
					// store without a case leaves eligible false, so it lists nothing.
					if (newAds.GooglePlay_Mrk != string.Empty)
						newAds.appStoreUrl = newAds.GooglePlay_Mrk;
					break;
				case CheckVersion.Store.iTunes:
					eligible = newAds.iTunes_Url != string.Empty;
					newAds.appStoreUrl = newAds.iTunes_Url;
					if (newAds.iTunes_Mrk != string.Empty)
						newAds.appStoreUrl = newAds.iTunes_Mrk;
					break;
				case CheckVersion.Store.Amazon:
					eligible = newAds.Amazon_Url != string.Empty;
					newAds.appStoreUrl = newAds.Amazon_Url;
					if (newAds.Amazon_Mrk != string.Empty)
						newAds.appStoreUrl = newAds.Amazon_Mrk;
					break;
				case CheckVersion.Store.Standalone:
					eligible = newAds.siteUrl != string.Empty;
					newAds.appStoreUrl = newAds.siteUrl;
					break;
				default:
					break;
			}
				

			if (eligible && newAds.bundleID != CheckVersion.instance.bundleID && !MobileUtility.IsAppInstalled(newAds.bundleID))
			{
				// Tier 0 matches every app; any other tier must equal this app's tier.
				if (newAds.tier == 0 || newAds.tier == CheckVersion.instance.tier)
					activeGameAds.Add(newAds);
			}

		}




		if (activeGameAds.Count > 0 )
		{
			// The upper bound is excluded for ints, so the index runs from 0 to Count-1.
			int random = UnityEngine.Random.Range(0, activeGameAds.Count);

			selectedAds = (GameAds)activeGameAds[random];
			selectedAdsUrl = selectedAds.appStoreUrl;

			// Any orientation other than Portrait uses the landscape image.
			StartCoroutine(LoadPicture(CheckVersion.instance.orientation != CheckVersion.Orientation.Portrait ? selectedAds.img_Url_l : selectedAds.img_Url_p));
		}
	}

	IEnumerator LoadPicture(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error) )
		{
			Debug.Log(www.error);
			yield break;
		}
		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D texture = www.texture;
		// The rect covers the whole texture, and the pivot is its bottom-left corner.
		Sprite spr = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
		imagePlane.sprite = spr;

		// Checks once per frame until the main scene reports it is loaded.
		while (!LoadMainScene.loaded)
		{
			yield return null;
		}

		// If a game has started by then, the ad is dropped rather than shown over it.
		if (!MenuManager.InGame)
		{
			adsPanel.SetActive(true);
			selfAdsShowing = true;
		}
		else
		{
			Close();
		}
	}

	public void Close ()
	{
		Destroy(gameObject);
		// Destroy finishes at the end of the frame, but the flag is cleared at once.
		selfAdsShowing = false;
	}

	public void OpenStore()
	{
		if (selectedAdsUrl != string.Empty)
			Application.OpenURL(selectedAdsUrl);
		Close();
	}

    /// <summary>
    /// Holds one parsed entry; appStoreUrl is the link picked for the current store.
    /// </summary>
    [SerializeField]
    public class GameAds
    {
        public string bundleID;
        public string img_Url_l;
        public string img_Url_p;

        public string GooglePlay_Url;
        public string GooglePlay_Mrk;

        public string Amazon_Url;
        public string Amazon_Mrk;

        public string iTunes_Url;
        public string iTunes_Mrk;

        public string WindowsStore_Url;
        public string WindowsStore_Mrk;

        public string appStoreUrl;

        public string siteUrl;

        public int tier;
    }
}
