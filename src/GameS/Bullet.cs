/*
 * Moves a physics bullet along its own forward axis each physics step and deactivates it on its
 * first collision, keeping the damage value passed through Init.
 */
using UnityEngine;

namespace GameS
{
    public class Bullet : MonoBehaviour
    {
        Rigidbody _rigidbody;

        internal int damage;

        public float speed;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        public void Init(int damage)
        {
            this.damage = damage;
        }

        private void FixedUpdate()
        {
            _rigidbody.velocity = transform.forward * speed * Time.deltaTime;
        }

        private void OnCollisionEnter(Collision collision)
        {
            gameObject.SetActive(false);
        }
    }
}
