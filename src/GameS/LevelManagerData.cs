/*
 * Serializable level settings: player objects, houses, and level time split into seconds and
 * minutes fields. The areas manager and the human and dog waypoint lists are internal, so code
 * fills them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct LevelManagerData
    {
        internal AreasManager areasManager;
        internal List<AreaWayPoint> humanWayPoints;
        internal List<AreaWayPoint> dogWayPoints;
        public GameObject[] Players;
        public House[] houses;
        public float levelTimeSeconds;
        public float levelTimeMinutes;
    }
}
