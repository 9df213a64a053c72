/*
 * Completes the house-infiltration mission when an object tagged Player enters, without checking
 * the current step, then deactivates so it fires once.
 */
using UnityEngine;

namespace GameS
{
    public class Infiltrate_the_house_SIN_Mission_Trigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                Infiltrate_the_house_SIN_Mission.CompleteMission();
                gameObject.SetActive(false);
            }
        }
    }
}
