/*
 * Serializable house data: a public AreasManager reference and an internal, non-serialized models
 * object.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct HouseData
    {
        public AreasManager areasManager;
        internal GameObject models;
    }
}
