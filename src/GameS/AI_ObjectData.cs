/*
 * Serializable state bundle for an AI character, grouping navigation, view, animation, head-look,
 * grab and follow settings with two waypoint lists. Public fields are set in the Inspector.
 * Internal ones, such as the animator controller, nav agent, view and starting head rotation, are
 * skipped by Unity's serializer, so code must assign them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Photon.Pun;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct AI_ObjectData
    {

        // Variables
        internal AnimatorController animatorController;
        internal NavMeshAgent navAgent;
        internal AI_View view;
        /// <summary>
        /// Picks Human or Dog from AI_ObjectType.
        /// </summary>
        public AI_ObjectType type;
        public bool isMove;
        public bool isInteractive;
        public bool isFollow;
        public bool isGrabing;
        public Transform playerPos;
        public Transform followTarget;
        internal Quaternion headStartRot;
        public Transform head;
        public Vector3 headOffset;
        public float grabRadius;
        public Transform headLookAtPoint;
        public Transform playerCamera;
        public Transform grabCamera;
        public int stateID;
        /// <summary>
        /// Two separate AreaWayPoint lists: the full set and the current one.
        /// </summary>
        public List<AreaWayPoint> wayPoints;
        public List<AreaWayPoint> currentWayPoints;
    }
}
