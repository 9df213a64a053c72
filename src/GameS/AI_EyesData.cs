/*
 * Serializable vision state for one AI: a non-serialized view reference and a target flag.
 */
using UnityEngine;
using UnityEngine.AI;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct AI_EyesData
    {
        internal AI_View view;
        public bool isTarget;
    }
}
