/*
 * Shares the player's result through an Android send intent. It sends either a JPEG of the current
 * screen with a score message, or a text-only invitation quoting the best time. Share and
 * ShareText both start the same coroutine, and a busy flag makes them ignore requests while one is
 * running. Neither does anything in the editor. Each share increments a persisted counter and
 * reports to analytics before the intent is built.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareScreenshot : MonoBehaviour {
	public static ShareScreenshot instance;
	public enum ShareType {Score, Love};
	/// <summary>
	/// This is true from the coroutine's first line until its end, and Share and ShareText drop
	/// calls while it is set.
	/// </summary>
	bool isProcessing = false;
	/// <summary>
	/// This counts the shares started. It is loaded in Awake and written back to preferences on
	/// each share.
	/// </summary>
	public static int shareNum;
	private Texture2D screenTexture;
	void Awake()
	{
		instance = this;
		shareNum = PlayerPrefs.GetInt("shareNum", 0);
	}

	public void Share () {
		if( !isProcessing )
		if (!Application.isEditor) StartCoroutine(ShareScreenshotAsync());
	}

	public void ShareText()
	{
		if( !isProcessing)
		if (!Application.isEditor) StartCoroutine(ShareScreenshotAsync(ShareType.Love));
	}
	
	/// <summary>
	/// Score is the default type. The end-of-frame wait below lets the screen buffer hold the
	/// finished frame before ReadPixels copies it.
	/// </summary>
	private IEnumerator ShareScreenshotAsync(ShareType shareType = ShareType.Score)
	{
		isProcessing = true;
		if (!Application.isEditor)
		{
            PlayerPrefs.SetInt("shareNum", ++shareNum);
			UnityAnalyticsIntegration.instance.ShareResult(GameManager.globalTime);
			// wait for graphics to render
			yield return new WaitForEndOfFrame();


		    string destination = string.Empty;
            if (shareType == ShareType.Score)
            {
                // create the texture
                // put buffer into texture
                screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
                // Screen.height - Screen.height is 0, so the rectangle covers the whole screen
                // from the origin.
                screenTexture.ReadPixels(new Rect(0, Screen.height - Screen.height, Screen.width, Screen.height), 0, 0);
                screenTexture.Apply();

                // convert the texture to a JPG
                var b = screenTexture.EncodeToJPG();
                // The encoded bytes are already held in b, so the texture can be destroyed before
                // the file is written.
                Destroy(screenTexture);

                // create a file name
                destination = Path.Combine(Application.persistentDataPath, "toShare.jpg");

                // export the JPG
                File.WriteAllBytes(destination, b);
            }

			// create the intent and set the package, class, and action that is needed to interact with sms
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			// The intent is built step by step: first the send action, then an optional image
			// stream, then the text, the MIME type and finally a chooser.
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			// attach the image to share
            if (shareType == ShareType.Score)
            {
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                // The file URI points at the JPEG written above, because only score shares create
                // that file.
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            }

			string shareString = string.Empty;
			if (shareType == ShareType.Score)
			{
				// The time is truncated to two decimals, so 12.3456 becomes 1234 after the int
				// cast and then 12.34.
				shareString = "I just scored "+((int)(GameManager.globalTime * 100))/100f+" seconds on #VALRETIX! Can you do better? "+CheckVersion.GetStoreUrl(CheckVersion.StoreType.web);
			}	
			else if ( shareType == ShareType.Love)
			{
				shareString = "Hey, I'm playing this cool new game #VALRETIX. Check it out, I bet you can't beat my high score of " + ((int)(GameManager.bestTime * 100)) / 100f+"! --> " + CheckVersion.GetStoreUrl(CheckVersion.StoreType.web);
			}
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareString);
			// set the type
			intentObject.Call<AndroidJavaObject>("setType", shareType == ShareType.Score ? "image/jpeg" : "text/plain");
			// create the com.unity3d.player.Unity class
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// create the intent with a chooser
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// Love shares carry only text, typed text/plain; score shares are typed image/jpeg.
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, shareType != ShareType.Score ? "Sharing is caring..." : "Share to...");
			// This opens the system chooser instead of sending straight to one app.
			currentActivity.Call("startActivity", jChooser);
		}
		// The busy flag clears once startActivity returns, so a later Share call can run again.
		isProcessing = false;
		// This requires a GUITexture on the same object.
		GetComponent<GUITexture>().enabled = true;
	}
}
