/*
 * Interacting runs the events assigned in the Inspector and ignores the actor; an unset event does
 * nothing.
 */
using UnityEngine;
using UnityEngine.Events;

using Photon.Pun;

namespace GameS
{
    public class MissionInteractiveEvent : InteractiveObject
    {
        public UnityEvent OnInteractiveEvents;

        public override void OnInteractive(GameObject actor)
        {
            OnInteractiveEvents?.Invoke();
        }        
    }
}
