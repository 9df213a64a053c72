/*
 * Serializable user settings: integer resolution and quality values, fullscreen and motion blur
 * flags, master, music and effects volumes, and mouse sensitivity.
 */
using UnityEngine;
using Photon.Pun;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct Settings
    {
        public int resolution;
        public bool fullscreen;
        public int quality;
        public bool motionBlur;
        public float master;
        public float music;
        public float effects;
        public float mouseSensitivity;
    }
}
