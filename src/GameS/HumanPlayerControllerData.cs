/*
 * Serializable settings for the human player controller: leg animation, shooting audio, a bullet
 * array under a parent, and kick reloading. Only the leg trigger and the kick timer are internal,
 * so they are not serialized.
 */
using UnityEngine;

namespace GameS
{
    [System.Serializable]
    public struct HumanPlayerControllerData
    {
        public AnimatorController humanLegAnimatorController;
        public Animator humanAnimator;
        internal HumanPlayerLegTrigger legTrigger;
        public AudioSource shootAudioSource;
        public GameObject[] bullets;
        public GameObject bulletsParent;
        public Transform bulletStartPos;
        public bool canKick;
        public float kickReloadingTime;
        internal float kickReloadingTimer;
    }
}
