/*
 * Exposes the instance that awoke most recently through the static Instance field.
 */
using UnityEngine;
using Photon.Pun;

namespace GameS
{
    public class PlayerNetwork : MonoBehaviourPun
    {
        public static PlayerNetwork Instance;

        private void Awake()
        {
            Instance = this;
        }
    }
}
