using UnityEngine;
using UnityEngine.UI;

public class ShowFramerate : MonoBehaviour {

	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.

	public float updateInterval = 0.25f;

	Image panel;
	Text text;
	Color color;

	float accum; // FPS accumulated over the interval
	int frames; // Frames drawn over the interval
	float timeleft; // Left time for current interval

	void Awake () {
		panel = GetComponent<Image> ();
		text = transform.GetChild (0).GetComponent<Text> ();
		timeleft = updateInterval;
	}
	void Update () {
		timeleft -= Time.deltaTime;
		// Adds this frame's instant FPS, scaled by timeScale, so the average comes out right even
		// when frames are long. A deltaTime of 0 would add infinity.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0) {
			float fps = accum / frames;
			text.text = Mathf.RoundToInt (fps).ToString ();

			// The panel colour bands are: under 20 red, under 30 yellow, under 40 white, otherwise
			// green, all drawn half transparent.
			if (fps < 20) {
				color = Color.red;
			} else if (fps < 30) {
				color = Color.yellow;
			} else if (fps < 40) {
				color = Color.white;
			} else {
				color = Color.green;
			}
			color.a = 0.5f;
			panel.color = color;

			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
