/*
 * Draws debug text each frame: a fixed block set by FixedPrint, a divider, then a log that
 * AddPrint prepends to so the newest line is first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour 
{
	private static string addStr = string.Empty;
	private static string fixedStr = string.Empty;
	private static Text text;

	private void Awake ()
	{
		// The Text is static so the static print methods need no instance, and this Awake must run
		// before Update uses it.
		text = transform.GetChild (0).GetComponent<Text> ();
	}

	private void Update ()
	{
		text.text = fixedStr + "\n-------\n" + addStr;
	}

	public static void AddPrint(string str)
	{
		addStr = str + "\n" + addStr;
	}

	public static void FixedPrint(string str)
	{
		fixedStr = str;
	}

}
