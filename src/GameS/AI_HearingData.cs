/*
 * Serializable hearing settings for an AI: owner reference, hearing radius and worry level.
 */
using UnityEngine;

namespace GameS
{
    [System.Serializable]
    public struct AI_HearingData
    {
        internal AI_Object AI;
        public float hearingRadius;
        public float worryLevel;
    }
}
