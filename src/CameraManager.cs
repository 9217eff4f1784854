using UnityEngine;

/// <summary>
/// Publishes the world position of the orthographic camera's bottom edge.
/// </summary>
public class CameraManager : MonoBehaviour {
	
	private float offset;
	private Transform transform;
	public static Vector3 origin;

	// Use this for initialization
	private void Start () {
		offset = GetComponent<Camera>().orthographicSize;
		transform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	private void Update () {
		// orthographicSize is half the view height, so a camera at y=10 with size 5 gives y=5.
		origin = transform.position - Vector3.up*offset;
	}
}
