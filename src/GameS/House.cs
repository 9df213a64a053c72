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
    }
}
