using UnityEngine;

public static class Utility
{
    public static Color white = Color.white;
    public static Color whiteTransp = new Color(1, 1, 1, 0);

    /// <summary>
    /// A value running from 0 to 1 (fade up) or from 1 to 0 (fade down) over Duration seconds of game
    /// time; factor speeds the run up. It holds its end value until the next start or Reset.
    /// </summary>
    public class Fader
    {
        private float duration;
        private float startTime;
        private float factor = 1;
        private bool up = true;
        private bool started;

        public Fader(float duration)
        {
            this.duration = duration;
        }

        public float Duration
        {
            get { return duration; }
        }

        public bool IsFading
        {
            get { return started && Progress() < 1; }
        }

        public void StartFade()
        {
            StartFadeUp();
        }

        public void StartFadeUp(float factor = 1)
        {
            Begin(true, factor);
        }

        public void StartFadeDown(float factor = 1)
        {
            Begin(false, factor);
        }

        private void Begin(bool up, float factor)
        {
            this.up = up;
            this.factor = factor;
            startTime = Time.time;
            started = true;
        }

        /// <summary>
        /// Back to 0, not fading.
        /// </summary>
        public void Reset()
        {
            started = false;
            up = true;
        }

        private float Progress()
        {
            return Mathf.Clamp01((Time.time - startTime) * factor / duration);
        }

        public float GetValue()
        {
            if (!started)
                return 0;
            return up ? Progress() : 1 - Progress();
        }

        /// <summary>
        /// Eases in and out: 0 at 0, 1 at 1.
        /// </summary>
        public float GetCosValue()
        {
            return (1 - Mathf.Cos(GetValue() * Mathf.PI)) * 0.5f;
        }

        /// <summary>
        /// Rises and falls back: 0 at both ends, 1 half way.
        /// </summary>
        public float GetSinValue()
        {
            return Mathf.Sin(GetValue() * Mathf.PI);
        }

        /// <summary>
        /// Fast at first, slow at the end: 0 at 0, 1 at 1.
        /// </summary>
        public float GetFastSlowValue()
        {
            return Mathf.Sin(GetValue() * Mathf.PI * 0.5f);
        }
    }

    /// <summary>
    /// Depth-first search of the descendants, inactive ones included; null when none has the name.
    /// </summary>
    public static Transform RecursiveSearch(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
                return child;
            Transform found = RecursiveSearch(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// "da8080" gives an opaque colour.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        return new Color(System.Convert.ToInt32(hex.Substring(0, 2), 16) / 255f, System.Convert.ToInt32(hex.Substring(2, 2), 16) / 255f, System.Convert.ToInt32(hex.Substring(4, 2), 16) / 255f, 1);
    }

    /// <summary>
    /// Whole seconds on a clock that keeps running while the app is in the background.
    /// </summary>
    public static long GetTime()
    {
        return (long)Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Seconds from one GetTime value to a later one.
    /// </summary>
    public static long CalcTime(long from, long to)
    {
        return to - from;
    }
}
