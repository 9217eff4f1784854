/*
 * Holds the sound, music, vibration and quality switches as static flags, and maps the sound and
 * music pair onto one of four AudioMixer snapshots. Setting SoundEnabled or MusicEnabled goes
 * through the instance set in Awake, so those setters need a live AudioManager.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    #region Vars
    public AudioMixerSnapshot normal;
    public AudioMixerSnapshot soundEffectsMuted;
    public AudioMixerSnapshot musicMute;
    public AudioMixerSnapshot allMute;

    private static bool soundEnabled = true;
    private static bool musicEnabled = true;
    private static bool vibrationEnabled = true;
    private static bool highQuality = true;

    private static bool adsMute;

    public static AudioManager instance;
    #endregion

    #region Properties
    public static bool SoundEnabled
    {
        get => soundEnabled;
        set
        {
            soundEnabled = value;
            instance.SetSnapshots();
        }
    }

    public static bool MusicEnabled
    {
        get => musicEnabled;
        set
        {
            musicEnabled = value;
            instance.SetSnapshots();
        }
    }

    public static bool VibrationEnabled
    {
        get => vibrationEnabled;
        // Vibration and quality are only stored; nothing in this class reacts to them.
        set
        {
            vibrationEnabled = value;
        }
    }

    public static bool HighQuality
    {
        get => highQuality;
        set
        {
            highQuality = value;
        }
    }
    #endregion

    #region Engine
    private void Awake()
    {
        instance = this;
    }
    #endregion

    #region Functions
    private void SetSnapshots()
    {
        // Each of the four on/off combinations selects its own snapshot, blended over 0.2 seconds.
        // For example, sound off with music on moves to soundEffectsMuted.
        float t = 0.2f;

        if (soundEnabled && musicEnabled)
            normal.TransitionTo(t);
        else if (!soundEnabled && musicEnabled)
            soundEffectsMuted.TransitionTo(t);
        else if (soundEnabled && !musicEnabled)
            musicMute.TransitionTo(t);
        else if (!soundEnabled && !musicEnabled)
            allMute.TransitionTo(t);
    }
    #endregion
}
