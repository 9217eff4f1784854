/*
 * Shows a floating +N or -N text whenever CashManager changes the balance. CashManager sets the
 * shared static startAnimation flag. Each CashAdder whose Values filter matches addedCash restarts
 * its fader in FixedUpdate and animates position and alpha while the fader runs. LateUpdate then
 * clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashAdder : MonoBehaviour
{
    #region VARS
    RectTransform rectTransform;
    Text label;
    private Utility.Fader animFader = new Utility.Fader(2.5f);
    public static bool startAnimation;
    private Vector3 startPosition;
    private Color traspColor;
    public enum Directions
    {
        up,
        down
    }
    public Directions direction;
    Color red = Utility.HexToColor("da8080");
    Color gold = Utility.HexToColor("ffcc31");
    Color usedColor;
    public enum Values
    {
        onlyPositive,
        onlyNegative,
        both
    }
    public Values values = Values.both;
    private bool resetStart;
    
    private string stringToVisualize = string.Empty;
    #endregion

    #region ENGINE
    private void Awake()
    {
        label = GetComponent<Text>();
        rectTransform = GetComponent<RectTransform>();
        startPosition = rectTransform.localPosition;
        // The label's own color with alpha 0, used to hide it until an animation starts.
        traspColor = label.color;
        traspColor.a = 0;
    }

    private void Start()
    {
        // Zero and negative values get no prefix; negatives already carry their minus sign from
        // ToString.
        label.text = (CashManager.addedCash <= 0 ? string.Empty : "+") + CashManager.addedCash.ToString();
        label.color = traspColor;
    }

    private bool Check()
    {
        // Filter by sign: onlyPositive needs addedCash > 0, onlyNegative needs < 0, and both
        // accepts any non-zero value. Zero never animates.
        if (CashManager.addedCash > 0 && values == Values.onlyPositive)
            return true;
        else if (CashManager.addedCash < 0 && values == Values.onlyNegative)
            return true;
        else if (CashManager.addedCash != 0 && values == Values.both)
            return true;
        return false;
    }

    private void FixedUpdate()
    {
        if (startAnimation && Check())
        {
            // Records that this instance took the flag, so LateUpdate clears it only after a
            // matching adder has used it.
            resetStart = true;
            animFader.Reset();
            animFader.StartFade();
            stringToVisualize = (CashManager.addedCash <= 0 ? string.Empty : "+") + CashManager.addedCash.ToString();
        }

        if (animFader.IsFading)
        {
            label.text = stringToVisualize;
            // Moves up to 10 units up or down from the start position along the fader's fast-slow
            // curve.
            rectTransform.localPosition = Vector3.Lerp(startPosition, startPosition + (direction == Directions.up ? 1 : -1) * Vector3.up * 10, animFader.GetFastSlowValue());
            // Gold for gains and red for losses; alpha follows the fader's sine curve.
            if (CashManager.addedCash > 0)
                usedColor = gold;
            else
                usedColor = red;
            usedColor.a = animFader.GetSinValue();
            label.color = usedColor;
        }
        else
            stringToVisualize = string.Empty;
    }

    private void LateUpdate()
    {
        // Runs after FixedUpdate, so each cash change causes one restart; a flag that no adder
        // matched stays set.
        if(resetStart)
            startAnimation = resetStart = false;
    }
    #endregion
}
