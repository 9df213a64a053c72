/*
 * Serializable per-area settings: an ID, active and player-inside flags, and separate delay times
 * and waypoints for the human and the dog.
 */
using UnityEngine;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct AreaData
    {
        public int areaID;
        public bool isActive;
        public bool isPlayerIn;
        public float humanDelayTime;
        public float dogDelayTime;
        public AreaWayPoint humanWayPoint;
        public AreaWayPoint dogWayPoint;
    }
}
