using UnityEngine;

namespace GameS
{
    public class Knife_PropInteractive : PropInteractive
    {
        // Points the knife along the throw.
        public void Rotate(Transform thrower)
        {
            transform.rotation = thrower.rotation;
        }
    }
}
