using UnityEngine;

namespace GameS
{
    public class ControllerDamage : MonoBehaviour
    {
        Rigidbody rgbd;
        PlayerStats stats;

        private void Start()
        {
            rgbd = GetComponent<Rigidbody>();
            stats = GetComponent<PlayerStats>();
        }

        /// <summary>
        /// Called from Q in Update; has no body so pressing Q changes nothing.
        /// </summary>
        public void Damage()
        {
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Damage();
            }
        }
    }
}
