/*
 * Manages what a player holds: picking up a prop, showing it in hand, then throwing it or dropping
 * it back into the world. Each action runs in stages. A request sets TakenItem and plays a hand
 * animation. The public OnObject_ methods then carry out the action, through an RPC to all clients
 * when online or by a direct call when offline. The power released through PlayerController's
 * OnHoldUp becomes the throw strength, and ClearHands resets the hand state after every throw or
 * drop.
 */
using UnityEngine;
using Photon.Pun;

namespace GameS
{
    public class PlayerHandsController : MonoBehaviourPun
    {
        public PlayerHandsControllerData data;
        Vector3 obstacleHitPoint;

        public bool isGun;

        private void Start()
        {
            data.handsAnimatorController = GetComponent<AnimatorController>();
            data.playerController = GetComponentInParent<PlayerController>();
            // With this subscription, releasing a charged attack starts a throw, but only while
            // something is held.
            data.playerController.OnHoldUp += ThrowEvent;
        }

        void ThrowEvent(float power)
        {
            if (data.TakenItem != null)
            {
                // The power is stored so that OnObject_Throw can use it when it runs later.
                data.throwPower = power;
                data.handsAnimatorController.Play("Hand_Throw");
            }
        }

        public void ShootEvent()
        {
            data.handsAnimatorController.Play("HumanHand_Shoot_Gun");
        }

        void OnGun_Shoot()
        {
            // The owning controller must be a HumanPlayerController for this to work.
            HumanPlayerController controller = data.playerController as HumanPlayerController;
            controller.ShootGun();
            controller.data.humanAnimator.Play("PlayerPistonHand", 3);
        }

        bool CanPlayer_PickUp()
        {
            bool canPickUp = true;
            // Only a dog must be standing to pick something up; if it is not, the UI shows an
            // alert and the pickup is refused.
            if (data.playerController.playerType == PlayerType.Dog && !(data.playerController as DogPlayerController).data.isStand)
            {
                GameUIManager.Instance.OnDogPlayerStandAlert();
                canPickUp = false;
            }
            return canPickUp;
        }


        public void PickUpObjectEvent(GameObject sceneObject, PropType type) // External
        {
            // A request is ignored while an item is already held, so at most one item is held at a
            // time.
            if (data.TakenItem != null) return;
            if (!CanPlayer_PickUp()) return;

            sceneObject.transform.parent = null;
            data.TakenItem = sceneObject;
            data.takenItemType = type;
            data.handsAnimatorController.Play("Hand_PickUp");
        }

        public void PickUpObjectEvent(int sceneObjectViewID, PropType type, GameObject gameObject = null) // External
        {
            if (data.TakenItem != null) return;
            if (!CanPlayer_PickUp()) return;

            if (gameObject != null)
            {
                // Requesting ownership of the prop's PhotonView lets this client take control of
                // the networked prop; the RPC then marks it as taken on every client.
                gameObject.GetComponent<PhotonView>().RequestOwnership();
            }
            // The prop type travels as a string and is parsed back case-insensitively on each
            // receiver.
            photonView.RPC("RPC_PickUpObjectEvent", RpcTarget.All, sceneObjectViewID, type.ToString());
        }

        [PunRPC]
        void RPC_PickUpObjectEvent(int sceneObjectViewID, string type)
        {
            GameObject sceneObject = PhotonNetwork.GetPhotonView(sceneObjectViewID).gameObject;

            sceneObject.transform.parent = null;
            sceneObject.GetComponent<PropInteractive>().lastOwner = data.playerController.playerType;
            data.TakenItem = sceneObject;
            PropType takenItemType = (PropType)System.Enum.Parse(typeof(PropType), type, true);
            data.takenItemType = takenItemType;

            // Picking up the pistol plays the gun animation and turns humanAnimator layer 3 on at
            // full weight; ClearHands sets that weight back to 0.
            if (takenItemType == PropType.SM_Wep_PistolSwat_01)
            {
                if (data.handsAnimatorController != null)
                    data.handsAnimatorController.Play("HumanHand_Show_Gun");

                isGun = true;
                (data.playerController as HumanPlayerController).data.humanAnimator.SetLayerWeight(3, 1f);
            }
            else
            {
                if (data.handsAnimatorController != null)
                    data.handsAnimatorController.Play("Hand_PickUp");
            }
        }

        public void OnObject_PickedUP()
        {
            if (Scene.IsPhoton)
            {
                photonView.RPC("RPC_PickUPObject", RpcTarget.All);
            }
            else
            {
                PickUpObject();
            }
        }

        void PickUpObject()
        {
            // The world object is hidden, and every hand object manager is given the stored type
            // so it can show the matching in-hand model.
            data.TakenItem.SetActive(false);
            for (int i = 0; i < data.handObjectsManagers.Length; i++)
            {
               data.handObjectsManagers[i].EnableObject(data.takenItemType);
            }

            // The pickup sound plays only on the client whose role matches this player's type, or
            // always when offline, so other clients stay silent.
            if (GameNetworkManager.playerRole == data.playerController.playerType || !Scene.IsPhoton)
            {
                AudioManager.Instance.PlaySound(AudioManager.Instance.audioList.pickUpItemClip);
            }
        }

        [PunRPC]
        void RPC_PickUPObject()
        {
            PickUpObject();
        }

        void HandsController()
        {
            if (data.TakenItem != null)
            {
                if (Input.GetMouseButtonDown(1))
                {
                    data.handsAnimatorController.Play("Hand_Drop");
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawSphere(data.throwPoint.position + data.throwPoint.forward, 0.2f);
            Gizmos.DrawLine(data.throwPoint.position, data.throwPoint.position + data.throwPoint.forward);
        }



        // External
        public void OnObject_Throw()
        {
            if (data.TakenItem == null) return;

            if (Scene.IsPhoton)
            {
                // Power, position and direction are read on the sending side and passed in the
                // RPC, so every client places the item from the same values.
                photonView.RPC("RPC_ThrowObject", 
                    RpcTarget.All, data.throwPower, data.throwPoint.position, data.throwPoint.forward);
            }
            else
            {
                ThrowObject(data.throwPower, data.throwPoint.position, data.throwPoint.forward);
            }
        }


        void ThrowObject(float throwPower, Vector3 throwPos, Vector3 cameraForward)
        {
            // Колизия вылета предмета
            if (!IsObstacle())
            {
                // If the camera ray finds nothing within 1 unit along the throw direction, the
                // item appears one unit ahead of the throw point; otherwise it is placed at the
                // hit point, outside the obstacle.
                data.TakenItem.transform.position = throwPos + cameraForward;
            }
            else
            {
                data.TakenItem.transform.position = obstacleHitPoint;
            }

            data.TakenItem.SetActive(true);
            if (!Scene.IsPhoton)
            data.TakenItem.GetComponent<PropInteractive>().startPos = transform.position;
            // Only the owning client, or the offline game, sets velocity, computed as direction ×
            // 10 × power × 3; a full charge of 1 gives speed 30 and a half charge gives 15.
            if (photonView.IsMine || !Scene.IsPhoton)
                data.TakenItem.GetComponent<Rigidbody>().velocity = cameraForward * 10 * (throwPower * 3f);
            if (GameNetworkManager.playerRole == data.playerController.playerType)
            {
                AudioManager.Instance.PlaySound(AudioManager.Instance.audioList.throwItemClip);
            }
            data.TakenItem.GetComponent<PropInteractive>().isFly = true;

            // A knife prop is also given a rotation taken from the thrower's transform.
            if (data.TakenItem.TryGetComponent(out Knife_PropInteractive knife))
            {
                knife.Rotate(data.playerController.transform);
            }

            // Clearing comes last because every step above reads TakenItem.
            ClearHands();
        }

        [PunRPC]
        void RPC_ThrowObject(float throwPower, Vector3 throwPos, Vector3 cameraForward)
        {
            ThrowObject(throwPower, throwPos, cameraForward);
        }

        // External
        public void OnObject_Drop()
        {
            if (data.TakenItem == null) return;

            if (Scene.IsPhoton)
            {
                photonView.RPC("RPC_DropObject", RpcTarget.All);
            }
            else
            {
                DropObject();
            }
        }

        void DropObject()
        {
            if (!IsObstacle())
            {
                data.TakenItem.transform.position = data.throwPoint.position + data.throwPoint.forward;
            }
            else
            {
                data.TakenItem.transform.position = obstacleHitPoint;
            }

            // Velocity is zeroed before the item is enabled, so a dropped item starts from rest.
            data.TakenItem.GetComponent<Rigidbody>().velocity = Vector3.zero;
            data.TakenItem.SetActive(true);
            ClearHands();

            if (GameNetworkManager.playerRole == data.playerController.playerType)
            {
                AudioManager.Instance.PlaySound(AudioManager.Instance.audioList.throwItemClip);
            }
        }

        [PunRPC]
        void RPC_DropObject()
        {
            DropObject();
        }

        void ClearHands()
        {
            data.TakenItem = null;
            isGun = false;

            // Only a human controller has the layer 3 gun pose that needs resetting.
            if (data.playerController is HumanPlayerController)
            {
                (data.playerController as HumanPlayerController).data.humanAnimator.SetLayerWeight(3, 0f);
            }

            for (int i = 0; i < data.handObjectsManagers.Length; i++)
            {
                data.handObjectsManagers[i].ClearHands();
            }
        }


        bool IsObstacle()
        {
            bool retVal = false;
            // Casts 1 unit from the camera along the throw point's forward axis; a hit stores its
            // point in obstacleHitPoint for ThrowObject and DropObject.
            if (Physics.Raycast(data.playerCamera.transform.position, data.throwPoint.forward, out RaycastHit hit, 1f))
            {
                Debug.DrawLine(data.playerCamera.transform.position, hit.point, Color.blue, 10f);
                obstacleHitPoint = hit.point;
                retVal = true;
            }
            return retVal;
        }

        private void Update()
        {
            if (!GameManager.Instance.isPause)
            {
                // Drop input is read only during an unpaused game and only for the locally
                // controlled player; the right mouse button plays Hand_Drop.
                if (GameManager.Instance.isGame && data.playerController.isPlayer)
                {
                    HandsController();
                }
            }
        }
    }
}
