/*
 * Drives the human player: a kick with empty hands, item handling through the base controller, and
 * a six-round gun while the hands hold one. Charging and releasing go through HoldPower and
 * UpPower. A kick plays animations, passes knockback to the dog that the leg trigger currently
 * reports, and starts a cooldown that updates the UI. Sounds and the full-body kick animation go
 * out as RPCs to every client.
 */
using Photon.Pun;
using System.Collections;
using UnityEngine;

namespace GameS
{
    public class HumanPlayerController : PlayerController
    {
        public HumanPlayerControllerData data;
        /// <summary>
        /// Rounds left; set to 6 in Start and lowered by ShootGun.
        /// </summary>
        public int bullets;

        public override void Start()
        {
            base.Start();

            data.legTrigger = GetComponentInChildren<HumanPlayerLegTrigger>();
            data.humanAnimator = GetComponent<Animator>();

            data.bullets = GetChilds(data.bulletsParent);
            bullets = 6;
        }

        public override void CheckInput()
        {
            // While a gun is held, clicks bypass the base input handling.
            if (handsController.isGun)
            {
                if (InputManager.AttackClick)
                {
                    if (bullets > 0)
                    {
                        handsController.ShootEvent();
                        photonView.RPC("RPC_OnGun_Shoot", RpcTarget.All);
                    }
                    else
                    {
                        // Out of rounds: the gun is made unselectable and dropped.
                        handsController.data.TakenItem.GetComponent<InteractiveObject>().canSelect = false;
                        handsController.data.handsAnimatorController.Play("Hand_Drop");
                    }
                }
            }
            else
            {
                base.CheckInput();
            }
        }

        public override void HoldPower()
        {
            // Charging needs either a ready kick or a held item that is not a gun.
            if (data.canKick || (handsController.data.TakenItem && !handsController.isGun))
            {
                base.HoldPower();
            }
        }

        public override void UpPower()
        {
            // With a gun, releasing does nothing, not even the base release.
            if (handsController.isGun)
            {
                return;
            }

            if (data.canKick && handsController.data.TakenItem == null)
            {
                Kick();
            }

            base.UpPower();
        }

        private void Kick()
        {
            data.humanLegAnimatorController.Play("HumanLeg_Kick");
            photonView.RPC("RPC_KickAnimation", RpcTarget.All);

            // The kick lands only if the leg trigger currently holds a dog; the knockback scales
            // with this charge.
            if (data.legTrigger.dogPlayerController != null)
            {
                data.legTrigger.dogPlayerController.GetKick(transform.forward, power);
            }

            StartCoroutine(IKickReloading());
        }

        [PunRPC]
        private void RPC_KickAnimation()
        {
            data.humanAnimator.SetLayerWeight(2, 1);
            data.humanAnimator.Play("LegKick", 2);
        }

        public void ShootGun()
        {
            bullets--;

            // Casts a 10-unit ray from the camera. All three component checks run on the same
            // collider, so one hit can trigger more than one effect.
            if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out RaycastHit hit, 10))
            {
                if (hit.collider.TryGetComponent(out PlayerRagdoll playerRagdoll))
                {
                    playerRagdoll.EnableRagdoll();
                }

                if (hit.collider.TryGetComponent(out DestructibleObject destructibleObject))
                {
                    destructibleObject.Destruct();
                }

                if (hit.collider.TryGetComponent(out Propanel_PropInteractive propanel))
                {
                    propanel.Explosion();
                }
            }
        }

        [PunRPC]
        private void RPC_OnGun_Shoot()
        {
            data.shootAudioSource.Play();
        }

        /// <summary>
        /// Detaches a pooled bullet and activates it, takes ownership of its PhotonView on the
        /// owner's client, and calls Init with 1.
        /// </summary>
        private Bullet BulletInit(int bulletID)
        {
            Bullet newBullet = data.bullets[bulletID].GetComponent<Bullet>();
            newBullet.transform.parent = null;
            newBullet.gameObject.SetActive(true);

            if (photonView.IsMine)
            {
                newBullet.GetComponent<PhotonView>().RequestOwnership();
            }

            newBullet.Init(1);

            return newBullet;
        }

        public override void Update()
        {
            if (isPlayer)
            {
                base.Update();
            }
        }


        IEnumerator IKickReloading()
        {
            data.kickReloadingTimer = 0;
            data.canKick = false;

            // Same cooldown pattern as the dog's spit: the fraction goes to the UI each frame, and
            // canKick is restored at the end.
            while (data.kickReloadingTimer < data.kickReloadingTime)
            {
                data.kickReloadingTimer += Time.deltaTime;
                GameUIManager.Instance.OnKickReloadingIndicator_Update(data.kickReloadingTimer / data.kickReloadingTime);
                yield return null;
            }

            data.canKick = true;

            GameUIManager.Instance.OnKickReloadingIndicator_Complete();
        }
    }
}
