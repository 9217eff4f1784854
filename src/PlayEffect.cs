/*
 * Plays the clip on this object's AudioSource as a one-shot, either now or after a delay, so
 * repeated plays overlap rather than cut each other off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayEffect : MonoBehaviour
{
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Play()
    {
        audioSource.PlayOneShot(audioSource.clip);
    }

    public void PlayDelayed(float delay)
    {
        StartCoroutine(PlayDelayedAnim(delay));
    }

    IEnumerator PlayDelayedAnim(float delay)
    {
        yield return new WaitForSeconds(delay);
        audioSource.PlayOneShot(audioSource.clip);
    }
}
