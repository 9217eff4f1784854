/*
 * Activates its first child as an update prompt when CheckVersion.NeedUpdate is true, and sets
 * isShowing. Close hides the object, clears the flag and calls CheckVersion.SetUpdateRequest;
 * OpenStore opens the store first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpdateManager : MonoBehaviour {

	public static UpdateManager instance;
	public static bool isShowing = false;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if (CheckVersion.NeedUpdate ()) {
			transform.GetChild (0).gameObject.SetActive (true);
			isShowing = true;
		}
	}

	public void Close() {
		gameObject.SetActive (false);
		isShowing = false;
		CheckVersion.SetUpdateRequest ();
	}

	public void OpenStore() {
		MenuManager.instance.OpenStore ();
		Close ();
	}
}
