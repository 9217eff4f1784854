/*
 * Shows a rewarded-ad button only while AdvertisingManager reports an ad ready and the static
 * isEnabled flag is set; Update sets the target alpha and button interactability, and LateUpdate
 * eases the group's alpha toward that target.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardManager : MonoBehaviour {
	public static RewardManager instance;
	public static bool isEnabled = true;
	bool hided;
	public CanvasGroup controlledGroup;
	public Button controlledButton;
	float targetAlpha = 1;
	float alpha = 1;
	void Awake()
	{
		instance = this;
	}
	// Update is called once per frame
	void Update () {
		bool isReady = AdvertisingManager.instance.IsRewardedReady();
		if (isReady && hided && isEnabled) {
			targetAlpha = 1;
			controlledButton.interactable = true;
			hided = false;
		} else if (!isReady || !isEnabled){
			if (!hided) {
				targetAlpha = 0;
				controlledButton.interactable = false;
				hided = true;
			}
		}
	}
	void LateUpdate () {
		// At 0.02 s frames, alpha moves a tenth of the remaining gap, so 1 heading to 0 becomes
		// 0.9.
		alpha = Mathf.Lerp(alpha,targetAlpha,Time.deltaTime*5);
		controlledGroup.alpha = alpha;
	}
	public void Hide()
	{
		isEnabled = false;
	}
	public void Show()
	{
		isEnabled = true;
	}
}
