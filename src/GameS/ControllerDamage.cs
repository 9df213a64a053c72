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
        /// Called from Q in Update; damages the player by a hit's amount.
        /// </summary>
        public void Damage()
        {
            stats.Damage(Random.Range(5, 15));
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
