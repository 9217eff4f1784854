/*
 * Quits the application half a second after the component starts.
 */
using System.Collections;
using UnityEngine;

public class Exit : MonoBehaviour 
{

	private IEnumerator Start ()
	{
		yield return new WaitForSeconds (0.5f);
		Application.Quit ();
	}
}
