using UnityEngine;

namespace GameS
{
    // An object a shot destroys, which hides it.
    public class DestructibleObject : MonoBehaviour
    {
        public void Destruct()
        {
            gameObject.SetActive(false);
        }
    }
}
