using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows at most one optional prompt panel at a time; every panel entry needs a non-null panel
/// object.
/// </summary>
public class AltOptionManager : MonoBehaviour
{
    public static AltOptionManager instance;
    public Panels[] panels;
    

    public enum ControlType { none, ads, rate }

    [System.Serializable]
    public class Panels
    {
        public GameObject panel;
        public float probability;
        public ControlType controlType;
        public bool androidEnabled = true, iOSEnabled = true, standaloneEnabled = true;
    }

    void Awake()
    {
        instance = this; 
        HideAllPanels();
    }

    /// <summary>
    /// Panels are tried in array order and the first one that passes is shown. With two panels at
    /// probability 0.5, the first shows 50% of the time and the second 25%.
    /// </summary>
    public void CheckPanels()
    {
        HideAllPanels();

        for (int i = 0; i < panels.Length; i++)
        {
            bool noControl = true;

            switch (panels[i].controlType)
            {
                case ControlType.ads:
                    noControl = AdvertisingManager.instance && AdvertisingManager.instance.IsRewardedReady();
                    break;
                case ControlType.rate:
                    // Offered only before the player has rated and once the best time reaches 25.
                    noControl = PlayerPrefs.GetInt("Rated", 0) == 0 && GameManager.bestTime >= 25f;
                    break;
            }

#if UNITY_IOS
            noControl = noControl && panels[i].iOSEnabled;
#elif UNITY_ANDROID
            noControl = noControl && panels[i].androidEnabled;
#else
            noControl = noControl && panels[i].standaloneEnabled;
#endif

            if (Random.Range(0f, 1f) < panels[i].probability && noControl)
            {
                panels[i].panel.SetActive(true);
                break;
            }
        }
    }

    public void HideAllPanels()
    {
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].panel.SetActive(false);
        }
    }
}
