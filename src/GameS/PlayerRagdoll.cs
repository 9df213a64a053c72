/*
 * Switches a player between animated control and a physics ragdoll and back. EnableRagdoll and
 * DisableRagdoll send RPCs to every client, and the isActive flag makes a second knock-down while
 * already down do nothing. Once the center body nearly stops, a timer on the player's own client
 * stands it back up. RagdollStandUpAnimation later restores the components this class turned off.
 */
using Photon.Pun;
using System;
using System.Collections;
using Steamworks;
using UnityEngine;

namespace GameS
{
    public class PlayerRagdoll : MonoBehaviourPun
    {
        private Animator playerAnimator;
        private Rigidbody playerRigidbody;
        private CharacterController characterController;
        private PlayerController playerController;
        public RagdollCamera ragdollCamera;

        public Transform centerPoint;

        public LayerMask layerMask;
        /// <summary>
        /// Behaviours turned off while ragdolled and back on through ChangeComponentsActive(true).
        /// </summary>
        public Behaviour[] components;

        public bool isRigidIK;
        /// <summary>
        /// Limb bodies; with isRigidIK set they stay kinematic except while ragdolled. AddForce
        /// uses the first entry.
        /// </summary>
        public Rigidbody[] rigidbodies;

        public RagdollComponent[] resetRagdolls;
        private bool isActive;

        private void Awake()
        {
            playerAnimator = GetComponent<Animator>();
            playerRigidbody = GetComponent<Rigidbody>();
            characterController = GetComponent<CharacterController>();
            playerController = GetComponent<PlayerController>();

            // Stops other rigidbodies and character controllers from colliding with this
            // controller's capsule.
            characterController.detectCollisions = false;

            if (isRigidIK)
            {
                for (int i = 0; i < rigidbodies.Length; i++)
                {
                    rigidbodies[i].isKinematic = true;
                }
            }
        }

        private void Update()
        {
            if (playerController.isPlayer && Input.GetKeyDown(KeyCode.T))
            {
                EnableRagdoll();
            }
        }

        public void AddForce(Vector3 forceVector)
        {
            // Replaces the velocity of the first body rather than adding to it; the array needs at
            // least one entry.
            rigidbodies[0].velocity = forceVector;
        }

        public void EnableRagdoll(Vector3 forceVector = new Vector3())
        {
            photonView.RPC("RPC_EnableRagdoll", RpcTarget.All, forceVector);
        }

        [PunRPC]
        private void RPC_EnableRagdoll(Vector3 forceVector = new Vector3())
        {
            if (isActive)
            {
                return;
            }

            isActive = true;

            playerController.playerAudio.PlayHit();

            // True only on the client that plays this character. That client takes 5 to 14 damage
            // and switches to the ragdoll camera, while other clients record the fall.
            if (GameNetworkManager.playerRole == playerController.playerType)
            {
                gameObject.GetComponent<PlayerStats>().Damage(UnityEngine.Random.Range(5, 15));

                ragdollCamera.gameObject.SetActive(true);
                ragdollCamera.Init(playerController.playerCamera.transform, transform, playerController.playerCamera);
            }
            else
            {
                switch (playerController.playerType)
                {
                    case PlayerType.Human:
                        (GameManager.Instance as GameNetworkManager).gameStats.humanFalls++;
                        SteamUserStats.SetAchievement("human_down_ach");
                        break;

                    case PlayerType.Dog:
                        SteamUserStats.SetAchievement("dog_down_ach");
                        break;
                }
            }

            ChangeComponentsActive(false);

            // Limbs are made non-kinematic before the velocity is set below.
            if(isRigidIK)
            {
                for (int i = 0; i < rigidbodies.Length; i++)
                {
                    rigidbodies[i].isKinematic = false;
                }
            }

            AddForce(forceVector);

            StartCoroutine(IStandTimer());
        }

        public void DisableRagdoll()
        {
            photonView.RPC("RPC_DisableRagdoll", RpcTarget.All);
        }

        [PunRPC]
        public void RPC_DisableRagdoll()
        {
            // Moves the root down to the ground under the center point, so the player stands where
            // the body came to rest. If nothing in layerMask is hit, the position stays.
            if (Physics.Raycast(centerPoint.position, Vector3.down, out RaycastHit hit, float.PositiveInfinity, layerMask))
            {
                transform.position = hit.point;
            }

            playerAnimator.enabled = true;
            playerRigidbody.isKinematic = true;

            if (GameNetworkManager.playerRole == playerController.playerType)
            {
                ragdollCamera.gameObject.SetActive(false);
            }

            if (isRigidIK)
            {
                for (int i = 0; i < rigidbodies.Length; i++)
                {
                    rigidbodies[i].isKinematic = true;
                }
            }

            for (int i = 0; i < resetRagdolls.Length; i++)
            {
                resetRagdolls[i].ResetPosition();
            }

            playerAnimator.Play("Stand");

            // Euler z in 0..360 becomes 0..10. For example, 90 degrees gives 2.5 and sets Spine to
            // 1, while 30 degrees gives about 0.83 and sets Spine to 0. Values at or below 0.5, or
            // exactly 2 or 7, leave Spine unchanged.
            float spineValue = centerPoint.localRotation.eulerAngles.z / 360f * 10;

            if (spineValue > 0.5f && spineValue < 2)
            {
                playerAnimator.SetFloat("Spine", 0);
            }
            else if (spineValue > 2 && spineValue < 7)
            {
                playerAnimator.SetFloat("Spine", 1);
            }
            else if (spineValue > 7 && spineValue < 10)
            {
                playerAnimator.SetFloat("Spine", 0);
            }

            isActive = false;
        }

        /// <summary>
        /// true restores control: behaviours on, rigidbody kinematic, controller on. false hands
        /// the body over to physics.
        /// </summary>
        public void ChangeComponentsActive(bool status)
        {
            for (int i = 0; i < components.Length; i++)
                components[i].enabled = status;

            playerRigidbody.isKinematic = status;
            characterController.enabled = status;
        }

        IEnumerator IStandTimer()
        {
            // Waits until the center body's speed drops to 0.1 or below, then one more second.
            while (Vector3.Distance(centerPoint.GetComponent<Rigidbody>().velocity, Vector3.zero) > 0.1f)
            {
                yield return null;
            }

            yield return new WaitForSeconds(1);

            // Only the player's own client sends the stand-up, so every copy gets it once.
            if (playerController.isPlayer)
            {
                DisableRagdoll();
            }
        }
    }
}
