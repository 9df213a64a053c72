/*
 * Surface kinds plus serializable interaction settings: camera, separate maximum ray distances for
 * interaction and outline, and a LayerMask of interactive layers.
 */
using UnityEngine;
using GameS;

namespace GameS
{
    public enum SurfaceType
    {
        Grass,
        Rock,
        Others
    }

    [System.Serializable]
    public struct PlayerInteractiveData
    {
        internal PlayerController playerController;
        public Camera playerCamera;
        public float rayMaxDistance;
        public float outlineRayMaxDistance;
        public LayerMask interactiveLayers;
    }
}
