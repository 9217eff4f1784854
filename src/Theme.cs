/*
 * Drives one tile of a theme shop. It prices the theme from its index, fills its name and colour
 * swatches from WeaveManager's theme list, and stores its unlock state in PlayerPrefs under Theme_
 * plus the theme name. On a pointer release it either activates the theme through ThemesManager or
 * tries to buy it with CashManager coins. A themeNum of -1 marks a tile with no lock, price or
 * swatches. Two faders, advanced in Update, shake the tile after a refused purchase and fade out
 * the lock overlay after a successful one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Theme : MonoBehaviour, IPointerUpHandler
{

	private Transform transform;
	private RectTransform rectTransform;
	public int themeNum;
	public bool unlocked;
	bool active;
	Text titleName;
	Text priceText;
	Image[] colors;
	public Sprite activeImg;
	public Sprite lockedImg;
	GameObject lockedTr;
	GameObject unlockedTr;
	Image img;
	CanvasGroup lockedGroup;
	[HideInInspector]
	public int price = 100;
	Utility.Fader blockAnimationFader = new Utility.Fader (0.4f);
	Vector3 startPosition;
	Utility.Fader unlockAnimationFader = new Utility.Fader (0.6f);
	public PlayEffect denied;
	public PlayEffect unlockedEffect;
	public PlayEffect buttonClick;

	void Awake ()
	{
		this.transform = GetComponent <Transform> ();
		rectTransform = GetComponent <RectTransform> ();
		startPosition = rectTransform.localPosition;
		//make computing the price
		if (themeNum != -1) {
			// Only priced tiles look up the Locked child, so lockedTr and lockedGroup stay null
			// when themeNum is -1.
			lockedTr = Utility.RecursiveSearch (this.transform, "Locked").gameObject;
			lockedGroup = lockedTr.GetComponent <CanvasGroup> ();
			// Prices run from 500 to 15000 across themes 1 to 27. Theme 14 gives percent 0.5 and a
			// Lerp result of 7750, which is rounded to a multiple of 500, giving 7500. Theme 0
			// clamps to 500.
			float percent = (themeNum - 1f) / 26f;
			price = (int)Mathf.Lerp (500, 15000, percent);
			int reduce = 50;
			if (price < 5000) {
				reduce = 250;
			} else if (price < 10000) {
				reduce = 500;
			} else {
				reduce = 1000;
			}
			// Integer division rounds down to a multiple of reduce.
			price = price / reduce * reduce;
		}
		unlockedTr = Utility.RecursiveSearch (this.transform, "Unlocked").gameObject;
		img = unlockedTr.GetComponent <Image> ();

	}

	// Use this for initialization
	void Start ()
	{
		if (themeNum != -1) {
			this.transform = GetComponent <Transform> ();
			titleName = Utility.RecursiveSearch (this.transform, "ThemeName").GetComponent <Text> ();
			titleName.text = ThemeName ();
			priceText = Utility.RecursiveSearch (this.transform, "Price").GetComponent <Text> ();
			priceText.text = price.ToString ();
			//Paint with pleasing colors
			colors = new Image[5];
			for (int i = 0; i < colors.Length; i++) {
				colors [i] = Utility.RecursiveSearch (this.transform, "c_" + i).GetComponent <Image> ();
				if (WeaveManager.instance) {
					colors [i].color = WeaveManager.instance.themes [themeNum].colors [i];
				}
			}
		
			// In the editor only, ThemesManager's resetThemes flag clears the saved unlock on
			// start.
			if (ThemesManager.instance.resetThemes && Application.isEditor) {
				PlayerPrefs.SetInt ("Theme_" + ThemeName (), 0);
				unlocked = false;
			} else {
				unlocked = (PlayerPrefs.GetInt ("Theme_" + ThemeName (), 0) == 1);
			}
			CheckLockedState ();
		}
	}

	//Because weavemanager might not be loaded on awake
	public void CheckLockedState ()
	{
		// Theme 0 is always unlocked, whatever was saved.
		if (themeNum == 0) {
			unlocked = true;
		}
		
		if (unlocked) {
			if (WeaveManager.instance)
				WeaveManager.instance.themes [themeNum].unlocked = true;
		}
		// During the unlock fade the lock overlay stays; Update hides it when the fade ends.
		lockedTr.SetActive (!unlocked || unlockAnimationFader.IsFading);
		// The unlocked overlay follows the flag directly, unlike the locked one above it.
		unlockedTr.SetActive (unlocked);
	}

	void Update ()
	{
		if (themeNum != -1) {
			//my horrible animations
			if (blockAnimationFader.IsFading) {
				// The shake runs the sine through two full periods as the fader goes from 0 to 1.
				// It moves up to 10 units either side of startPosition, scaled by one minus
				// GetFastSlowValue.
				rectTransform.localPosition = startPosition + Vector3.right * 10f * Mathf.Sin (blockAnimationFader.GetValue () * (4f * Mathf.PI)) * (1f - blockAnimationFader.GetFastSlowValue ());
			}
			if (unlockAnimationFader.IsFading) {
				// The overlay alpha drops as GetCosValue rises.
				lockedGroup.alpha = 1f - unlockAnimationFader.GetCosValue ();
			} else {
				// The overlay is hidden only after the fade has ended.
				if (lockedTr.activeSelf && unlocked) {
					lockedTr.SetActive (false);
				}
			}
		}
	}

	public void Activate ()
	{
		active = true;
		img.color = Utility.white;

	}

	public void Deactivate ()
	{
		active = false;
		img.color = Utility.whiteTransp;
	}

	public void Interact ()
	{
		buttonClick.Play ();
		TouchMouse.StopAxisLerp ();
		// Unlocked tiles and the -1 tile only activate, and only when they are not already active.
		if (unlocked || themeNum == -1) {
			if (!active) {
				ThemesManager.ActivateTheme (this);
			}
		} else {
			// The purchase path starts the fade before Unlock, so CheckLockedState keeps the
			// overlay visible while it fades.
			if (CashManager.AllowSub (price)) {
				CashManager.Sub (price, 0f);
				unlockAnimationFader.Reset ();
				unlockAnimationFader.StartFadeUp (1);
				Unlock (true);
				ThemesManager.ActivateTheme (this);
				unlockedEffect.Play ();
				WeaveManager.instance.themes [themeNum].unlocked = true;

				if (GameServiceManager.instance)
					GameServiceManager.instance.SaveStatus ();
			} else {
				// A purchase the player cannot afford restarts the shake and plays the denied
				// sound instead.
				blockAnimationFader.Reset ();
				blockAnimationFader.StartFadeUp (1);
				denied.Play ();
			}
		}
	}

	public void Unlock (bool sendAnalytics)
	{
		// The unlock is saved before CheckLockedState refreshes both overlays.
		unlocked = true;
		unlockedTr.SetActive (unlocked);
		PlayerPrefs.SetInt ("Theme_" + ThemeName (), 1);
		if (sendAnalytics) {
			UnityAnalyticsIntegration.instance.UnlockTheme (themeNum);
		}
		CheckLockedState ();
	}

	public string ThemeName ()
	{
		// The name is empty when themeNum is negative or when WeaveManager is not loaded.
		if (themeNum >= 0) {
			if (WeaveManager.instance) {
				return WeaveManager.instance.themes [themeNum].name;
			}
		}
		return string.Empty;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		// Releases that end a drag are ignored, so scrolling the shop neither buys nor selects a
		// theme.
		if (!eventData.dragging)
			Interact ();
	}
}
