/*
 * Checks Fader timing over 0.5 s, and the Utility helpers for searching a hierarchy and reading
 * hex colors.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void Fader_RunsUpToExactlyOneAndDownToZeroAndHoldsItsEnd()
    {
        using Session s = new Session().Launch();
        Utility.Fader fader = new Utility.Fader(0.5f);
        Assert.False(fader.IsFading);
        Assert.Equal(0, fader.GetValue());
        fader.StartFadeUp();
        s.Do("wait 0.25");
        Assert.True(fader.IsFading);
        Assert.InRange(fader.GetValue(), 0.45f, 0.55f);
        // Halfway through, the plain value is about 0.5 and the sine value peaks near 1.
        Assert.InRange(fader.GetSinValue(), 0.99f, 1);
        s.Do("wait 0.3");
        Assert.False(fader.IsFading);
        Assert.Equal(1, fader.GetValue());
        Assert.Equal(1, fader.GetCosValue());
        Assert.Equal(1, fader.GetFastSlowValue(), 5);
        // At the end the value is exactly 1, the cosine and fast-slow values are 1, and the sine
        // value is back at 0.
        Assert.Equal(0, fader.GetSinValue(), 5);
        fader.StartFadeDown();
        s.Do("wait 0.6");
        Assert.Equal(0, fader.GetValue());
        fader.StartFadeUp(2);
        s.Do("wait 0.3");
        // With argument 2, 0.3 s already reaches 1, where the plain call was only halfway at 0.25
        // s.
        Assert.Equal(1, fader.GetValue());
        fader.Reset();
        Assert.Equal(0, fader.GetValue());
    }

    [Fact]
    public void Utility_RecursiveSearchFindsHiddenDescendantsDepthFirstAndHexToColor()
    {
        using Session s = new Session().Launch();
        Transform canvas = Program.Find("Canvas").transform;
        Assert.False(Program.Find("Theme_0/Locked").activeSelf);
        // Price is found even though it sits under the inactive Locked object.
        Assert.Same(Program.Find("Theme_0/Locked/Price").transform, Utility.RecursiveSearch(canvas, "Price"));
        Assert.Null(Utility.RecursiveSearch(canvas, "Nothing"));
        // Each hex pair over 255 gives one channel, so da is 218/255, and alpha is 1.
        Assert.Equal(new Color(0xda / 255f, 0x80 / 255f, 0x80 / 255f, 1), Utility.HexToColor("da8080"));
    }
}
