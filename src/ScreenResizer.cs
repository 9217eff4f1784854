/*
 * Scales a UI canvas so its layout keeps a fixed height of baseDim units, setting the CanvasScaler
 * factor from screen height on Awake and every frame, also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ScreenResizer : MonoBehaviour {

	public static ScreenResizer instance = null;
	public float baseDim = 500;
	public static float screenFactor;
	CanvasScaler scaler;

	private bool startResizer = true;

	// Use this for initialization
	void Awake () {
		instance = this;
		scaler = GetComponent<CanvasScaler>();
		if (scaler) {
			scaler.scaleFactor = Screen.height / baseDim;
		}
		// Inverse of the canvas scale, e.g. 500 / 1000 pixels = 0.5.
		screenFactor = baseDim / Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		if (scaler) {
			scaler.scaleFactor = Screen.height / baseDim;
		}
		if (Application.isEditor || startResizer) {
			startResizer = false;
			if (scaler) {
				scaler.scaleFactor = Screen.height / baseDim;
			}
		}
	}
}
