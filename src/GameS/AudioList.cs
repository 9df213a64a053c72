/*
 * Serializable set of audio clips assigned in the Inspector. It covers item pickup and throw, UI
 * clicks, menu, mission-select and game music, follow start, loop and end cues, and mission
 * completion.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace GameS
{
    [System.Serializable]
    public struct AudioList
    {
        public AudioClip pickUpItemClip;
        public AudioClip throwItemClip;
        public AudioClip uiClickClip;
        public AudioClip mainMenuMusicClip;
        public AudioClip gameMusicClip;
        public AudioClip MP_gameMusicClip;
        public AudioClip missionSelectMusicClip;
        public AudioClip followingLoopMusicClip;
        public AudioClip startFollowClip;
        public AudioClip endFollowClip;
        public AudioClip missionCompleteClip;
    }
}
