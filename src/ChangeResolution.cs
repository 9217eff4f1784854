/*
 * On start, switches to a windowed 450 by 800 portrait resolution.
 */
using UnityEngine;

public class ChangeResolution : MonoBehaviour {

	void Start () {
		float x = 16 / 9f;
		float y = 800;
		Screen.SetResolution((int)(y / x), (int)y, false);
	}

	void Update () {
		
	}
}
