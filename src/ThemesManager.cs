/*
 * Holds the shop's theme tiles in statics and tracks the selected one. The choice is persisted by
 * theme name under SelectedTheme, with RANDOM standing for the tile named Random. Start reselects
 * the saved theme. ActivateTheme swaps the selection, passes the index to WeaveManager and
 * restarts Mover. The counting helpers compare tile prices against CashManager's balance.
 */
using UnityEngine;


public class ThemesManager : MonoBehaviour {

	public static ThemesManager instance;
	public static Theme selected;
	//Saving the selected theme for the moment unlock-state is computed
    public static string selectedTheme;
	public static Theme[] allThemes;
	private static Theme randomTheme;
	public bool resetThemes;

	void Awake () {
		instance = this;
		// The theme name defaults to BASIC when nothing has been saved.
		selectedTheme = PlayerPrefs.GetString("SelectedTheme", "BASIC");
		allThemes = GetComponentsInChildren<Theme>();
		randomTheme = Utility.RecursiveSearch(transform, "Random").GetComponent<Theme>();

	}

	void Start()
	{
		for (int i = 0; i < allThemes.Length; i++)
		{
			// The RANDOM check does not depend on i, so it ends the loop on the first pass. A
			// saved name that matches no theme activates nothing.
			if (selectedTheme == "RANDOM")
			{
				ActivateTheme(randomTheme);
				break;
			} 
			else if (allThemes[i].themeNum > -1) {
				if (WeaveManager.instance){
					if (WeaveManager.instance.themes[allThemes[i].themeNum].name == selectedTheme){
				    	ActivateTheme(allThemes[i]);
				    	break;
				}
				}
			}
		}
	}

	public static int UnlockedThemeNum () {
		int unlocked = 0;
		for (int i = 0; i < allThemes.Length; i++)
		{
			// This compares the GameObject name, so the tile named Random is never counted.
			if (allThemes[i].unlocked && allThemes[i].name!="Random")
				unlocked++;
		}
		return unlocked;
	}

	public static bool UnlockableThemes()
	{
		for (int i = 0; i < allThemes.Length; i++)
		{
			// A theme costing exactly the coin balance counts, as in UnlockableThemesNum.
			if (!allThemes[i].unlocked && allThemes[i].price <= CashManager.cashValue && allThemes[i].name!="Random")
				return true;
		}
		return false;
	}

	/// <summary>
	/// This is a greedy count in tile order. It subtracts each locked price from a running balance
	/// and stops at the first price it cannot afford. With 1000 coins and locked prices 500, 750,
	/// 500 in that order, it returns 1.
	/// </summary>
	public static int UnlockableThemesNum()
	{
		int unlockable = 0;
		
		int availableMoney = CashManager.cashValue;

		for (int i = 0; i < allThemes.Length; i++)
		{
			if (!allThemes[i].unlocked && allThemes[i].name!="Random")
			{
				if (availableMoney - allThemes[i].price >= 0)
				{
					unlockable++;
					availableMoney -= allThemes[i].price;
				}
				else {
					return unlockable;
				}
			}
		}
		return unlockable;
	}

	public static void ActivateTheme (Theme theme)
	{
		if (selected != null)
			selected.Deactivate ();
		selected = theme;
		WeaveManager.instance.SelectedTheme = theme.themeNum;
		WeaveManager.instance.Reset ();
		Mover.Reset ();
		Mover.Play ();
		selected.Activate ();
		// A themeNum of -1 saves RANDOM. Any other value reads the name back through the
		// SelectedTheme index that was just set.
		PlayerPrefs.SetString("SelectedTheme", theme.themeNum!=-1 ? WeaveManager.instance.themes[WeaveManager.instance.SelectedTheme].name : "RANDOM");
		PlayerPrefs.Save();
	}
}
