/*
 * Spit projectile that disappears on its first collision and reacts according to what it hit. A
 * ragdoll head hit shows the human a screen effect, and an AI-tagged object starts following the
 * player. Hits on surfaces outside the listed tags get a blot. The blot is a separate object
 * passed to Init; it is placed at the hit and carries this spit's damage, to be returned when it
 * is cleaned.
 */
using UnityEngine;

namespace GameS
{
    public class Spittle : MonoBehaviour, IDamageObject
    {
        internal int damage;
        internal GameObject spittleBlot;
        public bool InZone { get; set; }

        public AudioClip spittleBlotClip;

        public void Init(int damage, GameObject blot)
        {
            this.damage = damage;
            spittleBlot = blot;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.TryGetComponent<RagdollComponent>(out RagdollComponent component))
            {
                // Only the human gets the spit-in-face screen effect from a head hit.
                if (GameNetworkManager.playerRole == PlayerType.Human)
                {
                    if (component.isHead)
                    {
                        GameUIManager.Instance.OnSpittle();
                    }
                }
            }
            else if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Prop")
            {

            }
            else if (collision.gameObject.tag == "AI")
            {
                var aiObj = collision.collider.GetComponent<AI_Object>();

                // The AI starts following the player position it has stored.
                aiObj.StartFollow(aiObj.data.playerPos);
            }
            else if (collision.gameObject.tag == "DistuctObject")
            {

            }
            else
            {
                Hit(collision);
            }

            gameObject.SetActive(false);
        }

        void Hit(Collision collision)
        {
            // House damage counts only while InZone is set; otherwise the blot is given 0, so
            // cleaning it later gives nothing back.
            if (InZone)
            {
                MissionsManager.Instance.AddHouseDamage(damage);
            }

            spittleBlot.transform.position = transform.position;
            // The blot faces into the surface, opposite the first contact normal, and is parented
            // to the object that was hit so it moves with that object.
            spittleBlot.transform.forward = collision.contacts[0].normal * -1f;
            spittleBlot.transform.parent = collision.transform;
            Debug.DrawLine(transform.position, collision.contacts[0].point, Color.green, 20f);
            spittleBlot.SetActive(true);
            spittleBlot.GetComponent<AudioSource>().clip = spittleBlotClip;
            spittleBlot.GetComponent<AudioSource>().Play();

            // Cleaning this blot later returns the damage it added.
            spittleBlot.GetComponent<ClearInteractiveObject>().damage = InZone ? damage : 0;
        }
    }
}
