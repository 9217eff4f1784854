/*
 * Caches its Text statically so GetVersion returns the displayed label; ExecuteInEditMode makes
 * Awake run in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Version : MonoBehaviour {
	public static Version instance;
	public string version;
	private static Text text;

	public static string GetVersion() {
		return text.text;
	}

	void Awake () {
		instance = this;
		text = GetComponent<Text>();
	}
}
