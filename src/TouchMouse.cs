/*
 * Turns a single-finger touch, or the left mouse button off mobile, into a per-frame drag delta in
 * Axis. It sets isMoving once the travel accumulated during a press exceeds 5 units, and resets it
 * on release. All shared state is static and refreshed in LateUpdate, so readers in Update see the
 * values from the previous frame.
 */
using UnityEngine;

public class TouchMouse : MonoBehaviour {

    public static TouchMouse instance;

	private static Vector3 touchPosition;
	private Vector2 oldTouchPosition;
	private static Vector2 axis;
	public static Vector2 Axis { get {return axis; }}
	private static Vector2 lerpAxis;
	public static bool isMoving;
	private float motion;
	public static int touchCount;
	private bool firstTouch = true;
	// Use this for initialization
	void Awake()
	{
        instance = this;
	}
	// Update is called once per frame
	void LateUpdate () {
		touchCount = Input.touchCount;
		
		if( !Application.isMobilePlatform ) touchCount = Input.GetMouseButton(0) ? 1 : 0;
		if (touchCount == 0) {
			// With no touch, lerpAxis decays toward zero by 4 times deltaTime per frame. Only this
			// line and StopAxisLerp write it.
			lerpAxis = Vector3.Lerp (lerpAxis, Vector3.zero, Time.deltaTime * 4f);
	
		} 
		else {
			StopAxisLerp();
		}
		if (touchCount == 1) {
			// On the first frame of a press the old position is seeded, so the delta starts at
			// zero rather than jumping from the last release point.
			if (firstTouch) {
					firstTouch = false;
					oldTouchPosition = TouchPosition;
			}
		    axis = TouchPosition - oldTouchPosition;
			oldTouchPosition = TouchPosition;
		} else {
			// Two or more fingers count as no drag and re-arm seeding for the next single touch.
			axis = Vector2.zero;
			firstTouch = true;
		}

		if (touchCount == 0)
		{
			isMoving = false;
			motion = 0;
		}
		else {
			if (!isMoving)
			{
				// Travel accumulates only until it passes 5. After that isMoving stays true until
				// release.
				if (motion > 5)
					isMoving = true;
				else
					motion += axis.magnitude;
			}
		}
	}

	//Called on theme change
	public static void StopAxisLerp()
	{
		// Copies the current delta into lerpAxis.
		lerpAxis = axis;
	}

	public static bool IsInteracting {
		get {
			// This counts raw touches only, so a mouse press off mobile reports false here, unlike
			// touchCount.
			return Input.touchCount != 0;
		}
	}
	
	public static Vector2 TouchPosition {
		get {

			// Off mobile the position follows the mouse. On mobile with no touch, the last
			// position kept in the static field is returned.
			if( !Application.isMobilePlatform ) {
				touchPosition.x = Input.mousePosition.x;
				touchPosition.y = Input.mousePosition.y;
			}
			else if (Input.touchCount >= 1){
				touchPosition.x = Input.touches[0].position.x;
				touchPosition.y = Input.touches[0].position.y;
			}
			return touchPosition;
		}
	}
	//Generic functions I thought I might need
	private bool GetTouchesDown()
	{
		for (int i = 0; i < Input.touches.Length; i++)
		{
			if (Input.touches[i].phase == TouchPhase.Began)
				return true;
		}
		return false;
	}

	private bool GetTouchesUp()
	{
		for (int i = 0; i < Input.touches.Length; i++)
		{
			if (Input.touches[i].phase == TouchPhase.Ended)
				return true;
		}
		return false;
	}

}
