/*
 * Sits on each ragdoll body part. The part can return to its starting local position after a fall,
 * and in Photon sessions it knocks its player down when a flying prop with a different lastOwner
 * player type hits it.
 */
using Photon.Pun;
using UnityEngine;


namespace GameS
{
    [RequireComponent(typeof(Rigidbody))]
    public class RagdollComponent : MonoBehaviour
    {
        private PlayerRagdoll playerRagdoll;
        private Collider objectCollider;

        [HideInInspector]
        public Rigidbody rigid;

        public bool isHead;

        public bool isResetPosition;

        private Vector3 startPost;

        private void Awake()
        {
            playerRagdoll = GetComponentInParent<PlayerRagdoll>();
            objectCollider = GetComponent<Collider>();
            rigid = GetComponent<Rigidbody>();

            if (isResetPosition)
            {
                // Captured in Awake, before any fall, so ResetPosition returns the part to this
                // pose.
                startPost = transform.localPosition;
            }
        }

        public void ResetPosition()
        {
            transform.localPosition = startPost;
        }

        public void EnableRagdoll()
        {
            playerRagdoll.EnableRagdoll();
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (Scene.IsPhoton && collision.gameObject.tag == "Prop")
            {
                if (collision.gameObject.TryGetComponent(out PropInteractive propInteractive))
                {
                    Debug.LogError(propInteractive.isFly);
                    if (propInteractive.isFly && propInteractive.lastOwner != playerRagdoll.GetComponent<PlayerController>().playerType)
                    {
                        // Clearing isFly means one flying prop knocks a player down at most once.
                        propInteractive.isFly = false;

                        playerRagdoll.EnableRagdoll();
                    }
                }
            }
        }
    }
}
