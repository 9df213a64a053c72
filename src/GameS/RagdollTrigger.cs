/*
 * Trigger form of the prop check: in Photon sessions, any flying prop entering it knocks the
 * player down, with no check of who threw it.
 */
using Photon.Pun;
using UnityEngine;

namespace GameS
{
    [RequireComponent(typeof(Collider))]
    public class RagdollTrigger : MonoBehaviour
    {
        private PlayerRagdoll playerRagdoll;

        private void Start()
        {
            playerRagdoll = GetComponentInParent<PlayerRagdoll>();
        }

        private void OnTriggerEnter(Collider collider)
        {

            if (Scene.IsPhoton && collider.gameObject.tag == "Prop" && collider.gameObject.GetComponent<PropInteractive>().isFly)
            {
                playerRagdoll.EnableRagdoll();
            }
        }
    }
}
