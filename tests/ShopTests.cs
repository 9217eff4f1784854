/*
 * Exercises the theme shop and the coin balance for a returning player with saved coins, reading
 * results from the printed scene dump, static fields and saved prefs. Each test builds its own
 * Session. Launch restores the scripts' static fields but reuses one data folder, so a relaunch
 * inside a test sees what the earlier run saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void J6_ThemeShopSellsWithEnoughCoinsDeniesWithFewAndKeepsTheSelection()
    {
        using Session s = Session.Returning(cash: 1200);
        // The badge shows Count 1 with 1200 coins, although Theme_2 alone costs 1000 (the purchase
        // below takes 1200 to 200). Theme_1 at 500 plus Theme_2 at 1000 is more than the balance.
        string shown = s.Do("click MenuManager AddMenu Themes", "wait 1.2", "show");
        Assert.Contains("ThemeName \"THEME 1\"", shown);
        Assert.Contains("Price \"500\"", shown);
        Assert.Contains("Price \"15000\"", shown);
        Assert.Contains("Count \"1\"", shown);
        Assert.True(Program.Find("Theme_2/Locked").activeSelf);
        s.Do("wait 2");
        shown = s.Do("pointerup Theme_2", "wait 0.1", "show");
        // The price leaves cashValue at once and the theme is selected straight away, with the
        // weave's first stripe taking that theme's first colour.
        Assert.Equal(200, CashManager.cashValue);
        Assert.Contains("Analytics: UnlockTheme {themeNum=2}", shown);
        Assert.Equal(2, WeaveManager.instance.SelectedTheme);
        Assert.True(Mover.offset < 1);
        Assert.Equal(WeaveManager.instance.themes[2].colors[0], Session.Get<WeaveManager>("Weave").transform.GetChild(0).GetComponent<SpriteRenderer>().color);

        // With 200 left, Theme_1 at 500 is refused. A denied sound plays and Theme_1's position is
        // printed, no coins are taken, and its lock stays on.
        shown = s.Do("pointerup Theme_1", "wait 0.05", "show");
        Assert.Contains("Sound Denied", shown);
        Assert.Contains("Theme_1 at (", shown);
        Assert.Equal(200, CashManager.cashValue);
        Assert.True(Program.Find("Theme_1/Locked").activeSelf);
        // Half a second later, Theme_2 no longer shows its lock.
        s.Do("wait 0.5");
        Assert.False(Program.Find("Theme_2/Locked").activeSelf);

        s.Do("pointerup Random");
        int random = WeaveManager.instance.SelectedTheme;
        // In random mode a new round picks a theme other than the current one, so the selection
        // after Reset differs.
        s.Do("click MenuManager Reset 0.2", "wait 0.5");
        Assert.NotEqual(random, WeaveManager.instance.SelectedTheme);
        s.Do("quit");
        // The relaunch reads the saved choice back as RANDOM rather than as a theme number, and
        // the bought unlock survives it.
        s.Launch();
        Assert.Equal("RANDOM", ThemesManager.selectedTheme);
        Assert.True(WeaveManager.instance.randomTheme);
        Assert.True(ThemesManager.allThemes[3].unlocked);

        // Dragging the pointer up by 400 once the menu has opened moves the list up by more than
        // 50 units.
        float y = Session.Get<RectTransform>("List").localPosition.y;
        s.Do("click MenuManager AddMenu Themes", "wait 1.2", "drag 225 200 225 600", "wait 1");
        Assert.True(Session.Get<RectTransform>("List").localPosition.y > y + 50);
    }

    [Fact]
    public void J6_BadgeCountsThemesInListOrderUntilOneIsTooDear()
    {
        using Session s = Session.Returning(cash: 2999);
        // With 2999 coins the badge counts two themes, and one more coin makes three. Taking 2600
        // from 3000 leaves 400, below Theme_1's 500, so the badge fades to alpha 0.
        Assert.Contains("Badge\n            Count \"2\"", s.Do("wait 0.1", "show"));
        CashManager.Add(1);
        Assert.Equal(3, ThemesManager.UnlockableThemesNum());
        CashManager.Sub(2600);
        string shown = s.Do("wait 0.1", "show");
        Assert.Contains("ThemesButton\n          Badge alpha 0.00", shown);
    }

    [Fact]
    public void J7_BalanceCountsUpAndDownPopsTheAmountAndIsSaved()
    {
        using Session s = Session.Returning(cash: 100);
        Assert.Contains("Cash \"100\"", s.Do("show"));
        // A rewarded ad adds 500. At 0.2 s the shown balance lies strictly between 100 and 600,
        // because it counts up rather than jumping.
        s.Do("click AdvertisingManager ShowRewardedAd true", "wait 0.2");
        int shown = int.Parse(Session.Get<Text>("Cash").text);
        Assert.InRange(shown, 101, 599);
        Assert.Contains("CashAdder \"+500\" #FFCC31", s.Do("wait 0.5", "show"));
        Assert.Contains("Cash \"600\"", s.Do("wait 1", "show"));
        // Buying Theme_1 takes the 500 back, shown as a red -500 pop, and the relaunch reads the
        // saved 100.
        s.Do("wait 2", "pointerup Theme_1", "wait 0.5");
        Assert.Contains("CashAdder \"-500\" #DA8080", s.Do("show"));
        Assert.Contains("Cash \"100\"", s.Do("wait 1", "show"));
        s.Launch();
        Assert.Equal(100, CashManager.cashValue);
        Assert.Contains("Cash \"100\"", s.Do("show"));
    }

    [Fact]
    public void CashManager_SubTakesAtMostTheBalanceAndAllowSubNeedsTheWholeValue()
    {
        using Session s = Session.Returning(cash: 1200);
        // AllowSub is true only up to the whole balance. Sub of 5000 on 1200 stops at 0, and
        // addedCash records the real change, -1200, not -5000.
        Assert.True(CashManager.AllowSub(1200));
        Assert.False(CashManager.AllowSub(1201));
        CashManager.Sub(5000);
        Assert.Equal(0, CashManager.cashValue);
        Assert.Equal(-1200, CashManager.addedCash);
    }
}
