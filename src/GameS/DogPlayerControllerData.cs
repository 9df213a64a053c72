/*
 * Serializable settings and references for the dog player controller. Character controller and
 * capsule collider dimensions come in matching Sit and Rise pairs of center, radius and height,
 * one pair per pose. Spittle and poop each use audio, a start transform and object arrays under a
 * parent object. Component references, object arrays and the reload timer are internal, so Unity's
 * serializer skips them and code must assign them.
 */
using UnityEngine;

namespace GameS
{
    [System.Serializable]
    public struct DogPlayerControllerData
    {
        internal PlayerMove playerMove;
        internal AnimatorController animatorController;
        internal PlayerBodyIK bodyIK;
        internal CharacterController characterController;
        internal CapsuleCollider characterCollider;
        /// <summary>
        /// Each Sit value has a Rise counterpart below, so a change to one pose's shape usually
        /// needs the matching field checked.
        /// </summary>
        public Vector3 characterControllerCenterSit;
        public Vector3 characterControlleCenterRise;
        public float characterControllerRadiusSit;
        public float characterControllerRadiusRise;
        public float characterControllerHeightSit;
        public float characterControllerHeightRise;
        public Vector3 characterColliderCenterSit;
        public Vector3 characterColliderCenterRise;
        public float characterColliderRadiusSit;
        public float characterColliderRadiusRise;
        public float characterColliderHeightSit;
        public float characterColliderHeightRise;
        public AudioSource spittleAudio;
        public AudioClip spittleStartClip;
        public AudioClip spittleClip;
        public bool isSpittleStart;
        public bool isStand;
        public GameObject[] suit;
        public bool canSpittle;
        /// <summary>
        /// Public reload length set in the Inspector; the matching timer is internal and is not
        /// serialized.
        /// </summary>
        public float spittleReloadingTime;
        internal float spittleReloadingTimer;
        /// <summary>
        /// Internal arrays start null in a new struct, unlike the public parent objects beside
        /// them, until code assigns them.
        /// </summary>
        internal GameObject[] spittles;
        public GameObject spittleParent;
        public ParticleSystem spittleEffect;
        public AudioSource eatAudio;
        public AudioSource poopAudio;
        public int poopPower;
        internal GameObject[] poops;
        public GameObject poopsParent;
        internal GameObject[] spittleBlots;
        public GameObject spittleBlotParent;
        public Transform spittleStartPos;
        public Transform poopStartPos;
    }
}
