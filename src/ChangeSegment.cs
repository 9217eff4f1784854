/*
 * Holds two sprites for a segment and, on Start, caches the object's SpriteRenderer and Transform
 * components.
 */
using UnityEngine;

public class ChangeSegment : MonoBehaviour {
	public Sprite straight;
	public Sprite rotate;
	private SpriteRenderer spriteRenderer;
	private Transform transform;
	private int straightCheck;
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		transform = GetComponent<Transform>();
	}
}
