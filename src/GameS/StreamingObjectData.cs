using UnityEngine;
using Photon.Pun;
using GameS;

namespace GameS
{
    /// <summary>
    /// PlayerType's members plus Ragdoll; the two enums are not convertible without a cast.
    /// </summary>
    public enum StreamingObjectType
    {
        Human,
        Dog,
        Ragdoll
    }

    [System.Serializable]
    public struct StreamingObjectData
    {
        public StreamingObjectType type;
    }
}
