/*
 * Slides a UI element up and down with touch or mouse drags, and plays an entry animation each
 * time it is enabled.
 */
using UnityEngine;

public class Scroll : MonoBehaviour {

	private RectTransform rectTransform;
	public float alpha;
	public float maxSlide;
	public AnimationCurve getInCurve;
	private Utility.Fader getInAnimation = new Utility.Fader(1.1f);

	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
	}

	float lerpAlpha;
	float axisAdder;

	void Update()
	{
		if (TouchMouse.touchCount == 0 && !Input.GetMouseButton(0))
		{
			// With no input, axisAdder eases toward the axis, so movement glides out after
			// release.
			axisAdder = Mathf.Lerp(axisAdder, TouchMouse.Axis.y, Time.deltaTime * 4.0f);
		}
		else
		{
			axisAdder = TouchMouse.Axis.y;
		}

		// Scaling by screen height keeps the drag speed alike across resolutions. Dividing by
		// maxSlide means that alpha 1 places the element maxSlide units up.
		alpha += axisAdder * (405.1f / Screen.height) / maxSlide;
		alpha = Mathf.Clamp(alpha, 0.0f, 1.0f);
		rectTransform.localPosition = (Vector3.up * maxSlide * alpha) + Vector3.up * getInCurve.Evaluate(getInAnimation.GetValue()) * -400f;
	}

    public void OnEnable()
    {
        getInAnimation.Reset();
        getInAnimation.StartFadeUp(1);
    }
}
