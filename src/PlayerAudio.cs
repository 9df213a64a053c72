/*
 * Plays one random hit clip; the integer Random.Range excludes Length, so the index stays valid.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour
{
    public AudioSource hitSource;
    public AudioClip[]      hitClips;

    public void PlayHit()
    {
        hitSource.clip = hitClips[UnityEngine.Random.Range(0, hitClips.Length)];
        hitSource.Play();
    }
}
