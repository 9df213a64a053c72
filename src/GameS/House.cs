using UnityEngine;

namespace GameS
{
    public class House : MonoBehaviour
    {
        public HouseData data;
        public AreasManager AreasManager => data.areasManager;

        public void ActivateHouse()
        {
            gameObject.SetActive(true);
        }

        // The house is the damage zone: what can damage it counts only while inside its trigger.
        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out IDamageObject damageObject)) damageObject.InZone = true;
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent(out IDamageObject damageObject)) damageObject.InZone = false;
        }
    }
}
