/*
 * Base player behaviour that owns a charge-and-release power value and a few helpers. While
 * isPlayer is set, Update reads the attack input. Holding the input charges power toward 1 and
 * updates the UI indicator. Releasing it passes the charged value to OnHoldUp and resets it.
 * Disable turns off the camera and clears isPlayer, which also stops the input handling in
 * PlayerMove, PlayerInteractive and PlayerHandsController.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

namespace GameS
{
    public class PlayerController : MonoBehaviourPun
    {
        public bool isPlayer = true;

        public delegate void OnHoldEvent(float power);
        public OnHoldEvent OnHoldUp;
        
        internal PlayerHandsController handsController;
        internal PlayerRagdoll playerRagdoll;
        internal PlayerAudio playerAudio;

        public PlayerType playerType;
        public GameObject playerCamera;
        public MonoBehaviour[] scripts;
        public PhotonView[] photonViews;

        public float power;

        public virtual void Awake()
        {
            handsController = GetComponentInChildren<PlayerHandsController>();
            playerRagdoll = GetComponent<PlayerRagdoll>();
            playerAudio = GetComponent<PlayerAudio>();
        }

        public virtual void Start()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        public virtual void CheckInput()
        {
            if (InputManager.Attack)
            {
                HoldPower();
            }
            if (!InputManager.Attack && power > 0)
            {
                UpPower();
            }
        }

        public virtual void HoldPower()
        {
            // Power charges at 0.8 per second, so a full charge of 1 takes 1.25 seconds of
            // holding, and the clamp keeps it at 1 after that.
            power += Time.deltaTime * 0.8f;
            power = Mathf.Clamp(power, 0f, 1f);
            GameUIManager.Instance.OnPowerIndicator_Update(power);
        }

        public virtual void UpPower()
        {
            // Subscribers such as PlayerHandsController.ThrowEvent receive the charged power
            // before it is reset to zero.
            OnHoldUp(power);
            power = 0f;
            GameUIManager.Instance.OnPowerIndicator_Complete();
        }

        /// <summary>
        /// Resets the charge without raising OnHoldUp, so no throw starts.
        /// </summary>
        public void ClearPower()
        {
            power = 0f;
            GameUIManager.Instance.OnPowerIndicator_Complete();
        }


        public GameObject[] GetChilds(GameObject parent)
        {
            GameObject[] childs = new GameObject[parent.transform.childCount];
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                childs[i] = parent.transform.GetChild(i).gameObject;
            }

            return childs;
        }

        /// <summary>
        /// Returns the array index of a random disabled object, or -1 when none is disabled.
        /// </summary>
        public int GetRandomDisabledGameObjectIDFromArray(GameObject[] array)
        {
            List<int> selectedGameObjs = new List<int>();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i].activeSelf == false)
                {
                    selectedGameObjs.Add(i);
                }
            }

            // Random.Range with int bounds excludes the upper bound, so any collected index can be
            // chosen; if only indices 1 and 4 are disabled, the result is 1 or 4.
            return selectedGameObjs.Count == 0 ? -1 : selectedGameObjs[Random.Range(0, selectedGameObjs.Count)];
        }

        public void Disable()
        {
            playerCamera.GetComponent<Camera>().enabled = false;
            playerCamera.GetComponent<PlayerCamera>().enabled = false;
            isPlayer = false;
        }

        public virtual void Update()
        {
            if (isPlayer)
            {
                CheckInput();
            }
        }
    }
}
