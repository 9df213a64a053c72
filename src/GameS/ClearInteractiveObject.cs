using UnityEngine;

namespace GameS
{
    /// <summary>
    /// Mess that the human can clean; disabling it gives back house damage.
    /// </summary>
    public class ClearInteractiveObject : InteractiveObject
    {
        internal int damage;

        public override void OnInteractive(GameObject actor)
        {
            if (Scene.IsPhoton)
            {
                // Only the human role can clean, and only online.
                if (GameNetworkManager.playerRole == PlayerType.Human)
                {
                    photonView.RPC("RPC_Clear", Photon.Pun.RpcTarget.All);
                }
            }
        }

        private void OnEnable()
        {
            if (Scene.IsPhoton)
            {
                if (GameNetworkManager.playerRole == PlayerType.Human)
                {
                    // Only the human sees the mess outlined and selectable.
                    canSelect = true;
                    outline.enabled = true;
                    outline.OutlineMode = Outline.Mode.OutlineAndSilhouette;
                }
            }
        }

        public override void OnDisable()
        {
            // Runs on every disable, including scene unload, and refunds the stored damage.
            MissionsManager.Instance.CleanHouseDamage(damage);

            base.OnDisable();
        }

        void Clear()
        {
            gameObject.SetActive(false);
        }

        [Photon.Pun.PunRPC]
        void RPC_Clear()
        {
            Clear();
        }
    }
}
