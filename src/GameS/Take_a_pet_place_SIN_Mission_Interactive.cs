/*
 * With no mission check, hides the interacting actor and the game screen, then plays the assigned
 * timeline; no mission method is called.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace GameS
{
    public class Take_a_pet_place_SIN_Mission_Interactive : InteractiveObject
    {
        public PlayableDirector takePetPlayableDirector;

        public override void OnInteractive(GameObject actor)
        {
            actor.SetActive(false);
            GameUIManager.Instance.data.gameScreen.SetActive(false);
            takePetPlayableDirector.Play();
        }
    }
}
