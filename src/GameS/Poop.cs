/*
 * Cleanable mess that ragdolls a human player who walks into its trigger and then deactivates
 * itself.
 */
using UnityEngine;

namespace GameS
{
    public class Poop : ClearInteractiveObject
    {
        public void OnTriggerEnter(Collider collider)
        {
            if (collider.TryGetComponent(out HumanPlayerController humanPlayerController))
            {
                collider.gameObject.GetComponent<PlayerRagdoll>().EnableRagdoll();
                gameObject.SetActive(false);
            }
        }
    }
}
