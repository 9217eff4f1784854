/*
 * Plays background music and fades between songs. Each Play method stops any switch in progress
 * and starts ChangeSongAsync, which fades the volume out, plays an optional intro clip once and
 * then loops the main clip as the volume returns. Update sets the volume every frame to 1 minus
 * the fader's cosine value, so the fader alone controls loudness.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MusicManager : MonoBehaviour
{
    public static MusicManager instance = null;

    //Audio Clip represent the effect
    public AudioClip mainStart;
    public AudioClip mainTheme;
    public AudioClip levelStart;
    public AudioClip score;

    //private
    private AudioSource audioSource = null;
    private Coroutine actualCoroutine = null;

    //State of music
    enum MusicState
    { 
        main,
        game,
        score
    }

    //Class that do animation when change song
    private Utility.Fader changeSong = new Utility.Fader(0.25f);

    private void Awake()
    {
        instance = this;

        //Get AudioSource
        audioSource = GetComponent<AudioSource>();

        //Load AudioClip from Resources
        mainStart = Resources.Load("Sounds/Theme_Main") as AudioClip;
        mainTheme = Resources.Load("Sounds/Theme_Level") as AudioClip;
        levelStart = Resources.Load("Sounds/Theme_StartLevel") as AudioClip;
        score = Resources.Load("Sounds/Theme_Score") as AudioClip;
    }

    void Start()
    {
        PlayMainTheme();
    }

    void Update()
    {
        //Update volume based on changeSong time and value (sinusoid)
        audioSource.volume = 1 - changeSong.GetCosValue();
    }

    public void PlayMainTheme()
    {
        if (actualCoroutine != null)
            StopCoroutine(actualCoroutine);

        actualCoroutine = StartCoroutine(ChangeSongAsync(mainStart, mainTheme));
    }

    public void PlayLevelTheme()
    {
        if (actualCoroutine != null)
            StopCoroutine(actualCoroutine);

        actualCoroutine = StartCoroutine(ChangeSongAsync(levelStart, mainTheme));
    }

    public void StopMusic()
    {
        // This only stops the source; a switch that is still running will start playback again.
        audioSource.Stop();
    }

    public void PlayScoreTheme()
    {
        if (actualCoroutine != null)
            StopCoroutine(actualCoroutine);

        actualCoroutine = StartCoroutine(ChangeSongAsync(null, score));
    }

    IEnumerator ChangeSongAsync(AudioClip clip, AudioClip loopClip)
    {
        // A fresh fader with the same duration restarts the fade, even when an earlier switch was
        // stopped midway.
        changeSong = new Utility.Fader(changeSong.Duration);
        changeSong.StartFadeUp(1);

        yield return new WaitForSeconds(changeSong.Duration);

        changeSong.StartFadeDown(1);

        // The intro plays without looping, and the method waits its full length before starting
        // the looped clip; the score theme has no intro.
        if (clip != null)
        {
            audioSource.loop = false;

            audioSource.Stop();
            audioSource.clip = clip;
            audioSource.Play();
            yield return new WaitForSeconds(clip.length);
        }
        
        audioSource.loop = true;

        audioSource.Stop();
        audioSource.clip = loopClip;
        audioSource.Play();
    }
}
