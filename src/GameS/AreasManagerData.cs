/*
 * Keeps the Area array internal, so Unity does not serialize it and code must fill it.
 */
using UnityEngine;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct AreasManagerData
    {
        internal Area[] areas;
    }
}
