/*
 * Abstract base for objects an actor can interact with, with callbacks for the start and for
 * completion.
 */
using UnityEngine;

namespace GameS
{
    public abstract class AI_Interactive : MonoBehaviour
    {
        public abstract void OnInteractive(GameObject actor);

        public abstract void OnInteractiveComplete(GameObject actor);

        public abstract void OnInteractiveComplete(GameObject actor, Transform target);
    }
}
