/*
 * Sends Unity Analytics custom events for game sessions, finished games, shares, ad views and
 * theme unlocks. Awake stores the component in the static instance so other code can reach it.
 * Start sends a "Game" event with the build version, but only when a Version component has
 * registered itself. EndGame reuses the "Game" event name to carry play time and node count. The
 * ad methods each send a fixed value of 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour {
	public static UnityAnalyticsIntegration instance = null;

	private void Awake () {
		instance = this;
	}

	void Start () {
		StartSession ();
	}

	public void StartSession () {
		if (Version.instance) {
			Analytics.CustomEvent ("Game", new Dictionary<string, object> {  
				{ "version", Version.instance.version }
			});
		}
	}

	public void EndGame (float time, int nodes) {
		Analytics.CustomEvent ("Game", new Dictionary<string, object> {  
			{ "value", time },
			{ "nodes", nodes }
		});
	}

	public void ShareResult (float value) {
		Analytics.CustomEvent ("Share", new Dictionary<string, object> {  
			{ "value", value }
		});
	}

	public void RewardedAds () {
		Analytics.CustomEvent ("RewardedAds", new Dictionary<string, object> { 
			{ "value", 1 }
		});
	}

	public void UA_RewardedAds (string type) {
		Analytics.CustomEvent ("UA_RewardedAds", new Dictionary<string, object> { 
			{ "value", 1 },
			{ "type" , type}
		});
	}

	public void InterstitialAds () {
		Analytics.CustomEvent ("InterstitialAds", new Dictionary<string, object> {
			{ "value", 1 }
		});
	}

	public void UA_InterstitialAds () {
		Analytics.CustomEvent ("UA_InterstitialAds", new Dictionary<string, object> {
			{ "value", 1 }
		});
	}

	public void UnlockTheme(int themeNum) {
		Analytics.CustomEvent ("UnlockTheme", new Dictionary<string, object> { 
			{ "themeNum", themeNum }
		});
	}
}
