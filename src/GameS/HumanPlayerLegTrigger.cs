/*
 * Tracks whether a player-tagged object carrying a DogPlayerController is inside this trigger, and
 * keeps a reference to that dog while it stays.
 */
using UnityEngine;

namespace GameS
{
    public class HumanPlayerLegTrigger : MonoBehaviour
    {
        public bool inZone;
        public DogPlayerController dogPlayerController;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player" && other.GetComponent<DogPlayerController>() != null)
            {
                dogPlayerController = other.GetComponent<DogPlayerController>();
                inZone = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // The zone is cleared only when the same dog that entered leaves, so another tagged
            // player leaving does not reset it.
            if (other.gameObject.tag == "Player" && dogPlayerController != null 
                && dogPlayerController.gameObject == other.gameObject)
            {
                inZone = false;
                dogPlayerController = null;
            }
        }
    }
}
