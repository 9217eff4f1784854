/*
 * Checks whether an Android package is installed by asking the current activity's package manager
 * for its launch intent. A null intent or a thrown exception counts as not installed, so a package
 * with no launch activity also reads as absent, and the editor always reports false. The four
 * helpers each pass one fixed package name to that check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class MobileUtility {

	public static bool IsAppInstalled(string bundleID)
	{
		if (Application.isEditor)
			return false;

		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

		Debug.Log(" ********LaunchOtherApp ");

		AndroidJavaObject launchIntent = null;
		try{
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
		}catch (System.Exception e){
			Debug.Log("exception"+e.Message);
		}
		if (launchIntent == null)
			return  false;
		
		return true;
	}

	public static bool GoogleStoreInstalled() {
		 return IsAppInstalled ("com.android.vending");

	}

	public static bool AmazonStoreInstalled() {
		return IsAppInstalled ("com.amazon.mShop.android");
	}

	public static bool FacebookInstalled() {
		return IsAppInstalled ("com.facebook.katana");
	}

	public static bool TwitterInstalled() {
		return IsAppInstalled ("com.twitter.android");
	}
}
