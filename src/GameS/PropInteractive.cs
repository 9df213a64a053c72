using UnityEngine;

namespace GameS
{
    // A prop the actor's hands pick up; lastOwner and isFly mark a thrown prop for hits.
    public class PropInteractive : InteractiveObject
    {
        public PropType type;
        internal PlayerType lastOwner;
        internal bool isFly;
        internal Vector3 startPos;

        public override void OnInteractive(GameObject actor)
        {
            PlayerHandsController hands = actor.GetComponentInChildren<PlayerHandsController>();

            if (Scene.IsPhoton)
                hands.PickUpObjectEvent(photonView.ViewID, type, gameObject);
            else
                hands.PickUpObjectEvent(gameObject, type);
        }
    }
}
