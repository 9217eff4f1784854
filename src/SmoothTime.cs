/*
 * Exposes a frame time averaged over the last ten frames as the static deltaTime. This component's
 * Update refreshes it each frame through a ring buffer.
 */
using UnityEngine;

public class SmoothTime : MonoBehaviour {
	private static int numvalues = 10; 
	private static float[] frameTimesArray = new float[numvalues];
	private static int frameCounter = 0;
	private static float framesSum = 0;
	private static float avgDeltaTime;

	public static float deltaTime {
		get {
			return avgDeltaTime;
		}
	}
	// Update is called once per frame
	void Update () {
		// The index wraps from 9 to 0. The buffer starts as zeros, so early averages read low:
		// after one frame of 0.02, the average is 0.002.
		frameCounter = (frameCounter+1) % numvalues;
		frameTimesArray [frameCounter] = Time.deltaTime;
		framesSum = 0;
		for (int index = 0; index < numvalues; index++) {
			framesSum += frameTimesArray [index];
				}
		avgDeltaTime = framesSum / numvalues;
	}
}
