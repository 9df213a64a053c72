/*
 * Drives the dog player: it switches between a standing and a sitting pose, charges and fires
 * pooled spit projectiles, drops a poop once its meter reaches 100, and reacts to kicks from the
 * human. Each action follows one pattern. Input on the owning client picks an entry from a pooled
 * array, then either sends an RPC to every client or, outside a Photon session, calls the same
 * method directly, so every copy runs the same code. Cooldowns run as coroutines that drive
 * GameUIManager indicators. Start must fill the cached component references in data before
 * OnEnable or any action uses them.
 */
using Photon.Pun;
using Steamworks;
using System.Collections;
using UnityEngine;

namespace GameS
{

    public class DogPlayerController : PlayerController, IDamageObject
    {
        /// <summary>
        /// Holds the tunables and cached references; InitComponents overwrites its component fields
        /// during Start.
        /// </summary>
        public DogPlayerControllerData data;

        private PlayerStats playerStats;
        /// <summary>
        /// Set from outside. While true, a poop adds house damage and carries damage 25.
        /// </summary>
        public bool InZone { get; set; }
        /// <summary>
        /// Keeps OnEnable away from data on the first activation, which Unity runs before Start,
        /// before the components are fetched.
        /// </summary>
        private bool isInited;

        public override void Start()
        {
            base.Start();
            InitComponents();
            isInited = true;
        }

        private void OnEnable()
        {
            // On a later re-enable, this resets state that a deactivation can leave stuck. Unity
            // stops this object's coroutines when it is deactivated, so an interrupted
            // ISpittleReloading would otherwise leave canSpittle false and the indicator
            // unfinished.
            if (isInited) 
            {
                data.playerMove.data.isJumping = false;
                ClearPower();
                data.canSpittle = true;
                GameUIManager.Instance.OnSpittleReloadingIndicator_Complete();
            }
        }

        private void InitComponents()
        {
            playerStats = GetComponent<PlayerStats>();

            data.animatorController = GetComponent<AnimatorController>();
            data.playerMove = GetComponent<PlayerMove>();
            data.bodyIK = GetComponent<PlayerBodyIK>();
            data.characterController = GetComponent<CharacterController>();
            data.characterCollider = GetComponent<CapsuleCollider>();


            // Standing uses body IK and sitting uses head IK; ChangePlayerPos keeps the same
            // pairing after every toggle.
            data.bodyIK.isBodyIK = data.isStand;
            data.bodyIK.isHeadIK = !data.isStand;

            // Pools of child objects; actions later pick entries from these arrays by index.
            data.spittles = GetChilds(data.spittleParent);
            data.spittleBlots = GetChilds(data.spittleBlotParent);
            data.poops = GetChilds(data.poopsParent);
        }

        public override void CheckInput()
        {
            base.CheckInput();

            if (InputManager.ChangePos)
            {
                // Online, the toggle goes to every client including this one, so all copies resize
                // their colliders together.
                if (Scene.IsPhoton)
                {
                    photonView.RPC("RPC_ChangePlayerPos", RpcTarget.All);
                }
                else
                {
                    ChangePlayerPos();
                }
            }

            // Fires only with a full meter, and Poop resets it to 0. An out-of-range index is
            // dropped by the range check in RPC_Poop, which also guards the offline direct call.
            if (InputManager.Poop && data.poopPower >= 100)
            {
                int poopID = GetRandomDisabledGameObjectIDFromArray(data.poops);

                if (Scene.IsPhoton)
                {
                    photonView.RPC("RPC_Poop", RpcTarget.All, poopID);
                }
                else
                {
                    RPC_Poop(poopID);
                }
            }
        }

        public override void HoldPower()
        {
            if (isPlayer)
            {
                // Charging is allowed while the spit is reloaded or while an item is held.
                if (data.canSpittle || handsController.data.TakenItem)
                {
                    base.HoldPower();

                    if (handsController.data.TakenItem == null)
                    {
                        // isSpittleStart makes the wind-up sound play once per charge; both
                        // Spittle overloads clear it when the spit fires.
                        if (!data.isSpittleStart)
                        {
                            data.isSpittleStart = true;
                            data.spittleAudio.clip = data.spittleStartClip;
                            data.spittleAudio.Play();
                        }
                    }
                }
            }
        }

        public override void UpPower()
        {
            if (isPlayer)
            {
                if (data.canSpittle)
                {
                    // A spit only happens with empty hands; with an item held, nothing is spat
                    // here.
                    if (handsController.data.TakenItem == null)
                    {
                        int spittleID = GetRandomDisabledGameObjectIDFromArray(data.spittles);
                        int spittleBlotID = GetRandomDisabledGameObjectIDFromArray(data.spittleBlots);

                        // Online, the pose and power travel in the RPC, so every client fires from
                        // the sender's position and RPC_Spittle validates the IDs. Offline, the
                        // IDs are checked here instead.
                        if (Scene.IsPhoton)
                        {
                            photonView.RPC("RPC_Spittle", RpcTarget.All, spittleID, spittleBlotID, data.spittleStartPos.position, data.spittleStartPos.rotation, power);
                        }
                        else if (spittleID >= 0 && spittleBlotID >= 0)
                        {
                            Spittle(spittleID, spittleBlotID);
                        }
                    }
                }

                // Runs after power has been read above, for every release by the local player,
                // whether or not a spit happened.
                base.UpPower();
            }
        }

        [ContextMenu("Stand")]
        public void ChangePlayerPos()
        {
            // Checked before the toggle, so this drops a held item only when the local player has
            // the Dog role and goes from standing to sitting.
            if (data.isStand && GameNetworkManager.playerRole == PlayerType.Dog)
            {
                if (handsController.data.TakenItem != null)
                {
                    handsController.data.handsAnimatorController.Play("Hand_Drop");
                }
            }

            data.isStand = !data.isStand;

            data.bodyIK.isBodyIK = data.isStand;
            data.bodyIK.isHeadIK = !data.isStand;
            data.animatorController.SetBool("changePos", data.isStand);

            // Swaps between two preset collider shapes. CapsuleCollider.direction 1 aligns the
            // capsule with the Y axis for standing, and 2 aligns it with the Z axis for sitting.
            if (data.isStand)
            {
                data.characterController.center = data.characterControlleCenterRise;
                data.characterController.radius = data.characterControllerRadiusRise;
                data.characterController.height = data.characterControllerHeightRise;
                data.characterCollider.center = data.characterColliderCenterRise;
                data.characterCollider.radius = data.characterColliderRadiusRise;
                data.characterCollider.height = data.characterColliderHeightRise;
                data.characterCollider.direction = 1;
            }
            else
            {
                data.characterController.center = data.characterControllerCenterSit;
                data.characterController.radius = data.characterControllerRadiusSit;
                data.characterController.height = data.characterControllerHeightSit;
                data.characterCollider.center = data.characterColliderCenterSit;
                data.characterCollider.radius = data.characterColliderRadiusSit;
                data.characterCollider.height = data.characterColliderHeightSit;
                data.characterCollider.direction = 2;
            }

            GameUIManager.Instance.OnDogPlayerPos_Update(data.isStand);
        }

        [PunRPC]
        private void RPC_ChangePlayerPos()
        {
            ChangePlayerPos();
        }

        /// <summary>
        /// Detaches the chosen spit and blot from their pool parents so they move in world space,
        /// then activates the spit. On the firing player's client it takes ownership of the spit's
        /// PhotonView. Init receives 15 and the blot; callers then set the pose and velocity.
        /// </summary>
        private Spittle SpittleInit(int spittleID, int spittleBlotID)
        {
            Spittle newSpittle = data.spittles[spittleID].GetComponent<Spittle>();
            GameObject newSpittleBlot = data.spittleBlots[spittleBlotID];
            newSpittle.transform.parent = null;
            newSpittleBlot.transform.parent = null;
            newSpittle.gameObject.SetActive(true);

            if (photonView.IsMine)
            {
                newSpittle.GetComponent<PhotonView>().RequestOwnership();
            }

            newSpittle.Init(15, newSpittleBlot);

            return newSpittle;
        }

        private void Spittle(int spittleID, int spittleBlotID)
        {
            Spittle newSpittle = SpittleInit(spittleID, spittleBlotID);

            Rigidbody newRigid = newSpittle.GetComponent<Rigidbody>();

            newSpittle.transform.position = data.spittleStartPos.position;
            newSpittle.transform.rotation = data.spittleStartPos.rotation;

            // Launch speed scales with charge. With power 1 the spit leaves at 10 units per second
            // forward plus 2 upward; with power 0 it gets only the upward 2.
            newRigid.velocity = newSpittle.transform.forward * 5f * (power * 2) + Vector3.up * 2;

            data.isSpittleStart = false;
            data.spittleAudio.clip = data.spittleClip;
            data.spittleAudio.Play();

            // Starts the cooldown that keeps canSpittle false until spittleReloadingTime has
            // passed.
            StartCoroutine(ISpittleReloading());
        }

        /// <summary>
        /// Networked variant run by RPC_Spittle. The pose and power come from the sender, and the
        /// power parameter shadows this copy's field, so every client throws the same way. This
        /// variant also plays spittleEffect.
        /// </summary>
        private void Spittle(int spittleID, int spittleBlotID, Vector3 pos, Quaternion rot, float power)
        {
            Spittle newSpittle = SpittleInit(spittleID, spittleBlotID);

            Rigidbody newRigid = newSpittle.GetComponent<Rigidbody>();

            newSpittle.transform.position = pos;
            newSpittle.transform.rotation = rot;

            newRigid.velocity = newSpittle.transform.forward * 5f * (power * 2) + Vector3.up * 2;

            data.spittleEffect.Play();
            data.isSpittleStart = false;
            data.spittleAudio.clip = data.spittleClip;
            data.spittleAudio.Play();

            StartCoroutine(ISpittleReloading());
        }

        [PunRPC]
        private void RPC_Spittle(int spittleID, int spittleBlotID, Vector3 pos, Quaternion rot, float power)
        {
            // Drops the shot if either index, including a negative one, falls outside its pool.
            if (spittleID < 0 || spittleID >= data.spittles.Length || spittleBlotID < 0 || spittleBlotID >= data.spittleBlots.Length)
            {
                return;
            }

            Spittle(spittleID, spittleBlotID, pos, rot, power);
        }

        private void Poop(int poopID)
        {
            // Runs on every client that executes it, so each one sets the Steam achievement and
            // plays the sound.
            SteamUserStats.SetAchievement("surprise_ach");

            data.poopAudio.Play();
            data.poopPower = 0;
            GameUIManager.Instance.OnPoopIndicator_Update(0);

            // Inside the zone, a poop adds 25 house damage at once and the object itself carries
            // damage 25; outside, it carries 0.
            if (InZone)
            {
                MissionsManager.Instance.AddHouseDamage(25);
            }

            ClearInteractiveObject newPoop = data.poops[poopID].GetComponent<ClearInteractiveObject>();
            newPoop.damage = InZone ? 25 : 0;
            newPoop.gameObject.SetActive(true);

            if (photonView.IsMine)
            {
                newPoop.GetComponent<PhotonView>().RequestOwnership();
            }

            // Clears leftover motion before moving the pooled object to the drop point.
            newPoop.GetComponent<Rigidbody>().velocity = Vector3.zero;
            newPoop.transform.position = data.poopStartPos.position;
            newPoop.transform.rotation = data.poopStartPos.rotation;
        }

        [PunRPC]
        private void RPC_Poop(int poopID)
        {
            if (poopID < 0 || poopID >= data.poops.Length)
            {
                return;
            }

            Poop(poopID);
        }

        /// <summary>
        /// Adds to the poop meter and caps it at 100; for example, 90 plus 25 gives 100. The sound
        /// plays on all clients, but the UI update stays on this client.
        /// </summary>
        public void Eat(int power)
        {
            data.poopPower += power;

            if (data.poopPower >= 100)
            {
                data.poopPower = 100;
            }

            if (Scene.IsPhoton)
            {
                photonView.RPC("RPC_EatSoundEffect", RpcTarget.All);
            }
            else
            {
                RPC_EatSoundEffect();
            }

            GameUIManager.Instance.OnPoopIndicator_Update(data.poopPower);
        }

        [PunRPC]
        public void RPC_EatSoundEffect()
        {
            data.eatAudio.Play();
        }

        /// <summary>
        /// Called on the kicker's client. The hit sound goes to everyone, while the knockback goes
        /// to Others, which excludes the kicker.
        /// </summary>
        public void GetKick(Vector3 dir, float power)
        {
            photonView.RPC("RPC_KickSoundEffect", RpcTarget.All);

            photonView.RPC("RPC_GetKick", RpcTarget.Others, dir, power);
        }

        [PunRPC]
        private void RPC_GetKick(Vector3 dir, float power)
        {
            SteamUserStats.SetAchievement("dog_kick_ach");

            // Only a client whose local role is Dog applies damage: a random int from 5 to 14,
            // because the int overload of Range excludes its upper bound.
            if (GameNetworkManager.playerRole == PlayerType.Dog)
            {
                playerStats.Damage(Random.Range(5, 15));
            }

            (GameManager.Instance as GameNetworkManager).gameStats.dogKicks++;

            // Knockback grows with kick power; power 1 gives dir times 15 plus 10 upward.
            StartCoroutine(data.playerMove.KickEvent(dir * 3f * (power * 5) + Vector3.up * power * 10));
        }

        [PunRPC]
        private void RPC_KickSoundEffect()
        {
            playerAudio.PlayHit();
        }

        public override void Update()
        {
            // Remote copies skip base.Update, so they do not process local input.
            if (isPlayer)
            {
                base.Update();
            }
        }

        IEnumerator ISpittleReloading()
        {
            // Counts from 0 up to spittleReloadingTime and reports the fraction each frame. With a
            // time of 0 the loop is skipped and spitting is ready at once.
            data.spittleReloadingTimer = 0;
            data.canSpittle = false;

            while (data.spittleReloadingTimer < data.spittleReloadingTime)
            {
                data.spittleReloadingTimer += Time.deltaTime;
                GameUIManager.Instance.OnSpittleReloadingIndicator_Update(data.spittleReloadingTimer / data.spittleReloadingTime);
                yield return null;
            }

            data.canSpittle = true;
            GameUIManager.Instance.OnSpittleReloadingIndicator_Complete();
        }
    }
}
