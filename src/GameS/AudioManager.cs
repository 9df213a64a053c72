/*
 * Keeps one audio manager alive across scene loads. The first instance stores itself in Instance,
 * survives loads and records the music volume it started with. Callers then play music on
 * musicSource, which replaces its clip, and one-shots on uiSource or soundSource. All three
 * sources are assigned from outside.
 */
using UnityEngine;

namespace GameS
{
    // Persistent audio singleton: music, UI and sound sources.
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;
        public AudioList audioList;
        public AudioSource musicSource;
        public AudioSource uiSource;
        public AudioSource soundSource;
        public float musicSourceStartVolume;

        private void Awake()
        {
            // The first one wins and survives scene loads; a later copy removes itself.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
            musicSourceStartVolume = musicSource.volume;
        }

        public void PlayMusic(AudioClip clip)
        {
            // A new clip followed by Play restarts the music source on that clip instead of
            // layering it over the old one.
            musicSource.clip = clip;
            musicSource.Play();
        }

        public void StopMusic()
        {
            musicSource.Stop();
        }

        public void PlayUI(AudioClip clip)
        {
            uiSource.PlayOneShot(clip);
        }

        public void PlaySound(AudioClip clip)
        {
            soundSource.PlayOneShot(clip);
        }

        public void ChangeSourceVolume(AudioSource source, float volume)
        {
            source.volume = volume;
        }
    }
}
