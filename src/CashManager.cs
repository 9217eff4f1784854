/*
 * Keeps the player's cash as a static total, saved to PlayerPrefs on every change, plus a separate
 * displayed value that SetCashAnim steps toward the new total. Each change also records addedCash
 * and raises CashAdder.startAnimation so the popup text shows it. The static methods run
 * coroutines on the instance set in Awake, so that instance has to exist first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CashManager : MonoBehaviour
{
    #region VARS
    public static CashManager instance;
    public static int cashValue;
    /// <summary>
    /// Display value that lags behind cashValue while the animation runs.
    /// </summary>
    public static int visualizedCashValue;
    public static int addedCash;

    public PlayEffect tick;
    #endregion

    #region Engine
    private void Awake()
    {
        instance = this;
        cashValue = visualizedCashValue = PlayerPrefs.GetInt("CashValue", 0);
    }
    #endregion

    #region Add Sub
    public static void Add(int value, float delay = 0)
    {
        cashValue += value;
        PlayerPrefs.SetInt("CashValue", cashValue);
        PlayerPrefs.Save();
        instance.StartCoroutine(SetCashAnim(value, delay));
        addedCash = value;
        CashAdder.startAnimation = true;
    }

    /// <summary>
    /// Same as Add without the delay, called on the instance.
    /// </summary>
    public void AddCash(int value)
    {
        cashValue += value;
        PlayerPrefs.SetInt("CashValue", cashValue);
        PlayerPrefs.Save();
        instance.StartCoroutine(SetCashAnim(value));
        addedCash = value;
        CashAdder.startAnimation = true;
    }

    public static void Sub(int value, float delay = 0)
    {
        // Clamps the amount, so a request above the balance takes it to zero; the popup shows the
        // clamped amount.
        if (value > cashValue)
            value = cashValue;
        cashValue -= value;
        PlayerPrefs.SetInt("CashValue", cashValue);
        PlayerPrefs.Save();
        instance.StartCoroutine(SetCashAnim(-value, delay));
        addedCash = -value;
        CashAdder.startAnimation = true;
    }

    public static bool AllowSub(int value)
    {
        return cashValue >= value;
    }
    #endregion

    private static IEnumerator SetCashAnim(int value, float delay = 0)
    {
        int startValue = visualizedCashValue;
        int endValue = startValue + value;

        yield return new WaitForSeconds(delay);

        float wait = 0.01f;
        float oldValue = 0;

        // Each pass moves 1/15 of the change and ticks on each new whole value, with the wait
        // growing 1.2x per step from 0.01 s. For example, 100 + 500 shows 100, 133, 167 and so on
        // until i passes 600. A change of 0 skips the loop.
        for (float i = startValue; value <= 0 ? i > endValue : i < endValue; i += (endValue - startValue) / 15f)
        {
            visualizedCashValue = Mathf.RoundToInt(i);
            if (visualizedCashValue != oldValue)
            {
                instance.tick.Play();
                oldValue = visualizedCashValue;
            }
            yield return new WaitForSeconds(wait);
            wait *= 1.2f;
        }

        // Snaps the display to the stored total, whatever value the loop reached.
        visualizedCashValue = cashValue;
    }
}
