using UnityEngine;
using Photon.Pun;
using GameS;

namespace GameS
{
    /// <summary>
    /// Same members as PlayerType; the two enums are not convertible without a cast.
    /// </summary>
    public enum StreamingObjectType
    {
        Human,
        Dog
    }

    [System.Serializable]
    public struct StreamingObjectData
    {
        public StreamingObjectType type;
    }
}
