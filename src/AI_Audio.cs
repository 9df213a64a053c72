/*
 * Plays the assigned hear audio source when another script calls PlayHear.
 */
using GameS;

using UnityEngine;

public class AI_Audio : MonoBehaviour
{
    public AudioSource hearSource;

    public void PlayHear()
    {
        hearSource.Play();
    }
}
