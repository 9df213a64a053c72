/*
 * Each frame, while the local player is active, casts a ray from the camera against the
 * interactive layers to find the InteractiveObject in view. That object's outline stays on while
 * it is looked at, and the interact input triggers it. The object last looked at is kept in
 * currentInteractiveObject, so its outline can be turned off when the view moves away. Instance
 * holds the component that awoke most recently.
 */
using UnityEngine;

namespace GameS
{
    public class PlayerInteractive : MonoBehaviour
    {
        public static PlayerInteractive Instance;

        public PlayerInteractiveData data;

        public InteractiveObject currentInteractiveObject;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            InitComponents();
        }

        void InitComponents()
        {
            data.playerController = GetComponent<PlayerController>();
        }

        private void Update()
        {
            Interactive();
        }

        void Interactive()
        {
            if (data.playerController.isPlayer)
            {
                InteractiveRay();
            }
        }

        void InteractiveRay()
        {
            if (Physics.Raycast(data.playerCamera.transform.position, data.playerCamera.transform.forward, out RaycastHit hit, data.rayMaxDistance, data.interactiveLayers))
            {
                Debug.DrawLine(data.playerCamera.transform.position, hit.point, Color.red, 1f);

                var obj = hit.collider.GetComponent<InteractiveObject>();
                obj.hitPoint = hit.point;

                // When the target changes, the previous object's outline is turned off before the
                // new object is stored.
                if (obj != currentInteractiveObject && currentInteractiveObject != null)
                {
                    currentInteractiveObject.ChangeOutline(false);
                }

                currentInteractiveObject = obj;

                // An object with canSelect false still becomes current, but it gets no outline and
                // cannot be triggered.
                if (obj.canSelect)
                {
                    currentInteractiveObject.ChangeOutline(true);

                    if (InputManager.Interactive)
                    {
                        obj.Interactive(gameObject);
                    }
                }
            }
            else
            {
                if (currentInteractiveObject != null)
                {
                    currentInteractiveObject.ChangeOutline(false);
                }
                
                currentInteractiveObject = null;
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawRay(data.playerCamera.transform.position, data.playerCamera.transform.forward * data.rayMaxDistance);
            Gizmos.color = Color.red;
        }
    }
}
