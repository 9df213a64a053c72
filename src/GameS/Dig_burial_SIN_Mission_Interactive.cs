/*
 * Dig spots for the burial step, which do nothing at any other step. An ordinary spot reveals its
 * dug object and hides itself. The spot flagged isSelfie shows the selfie note, completes the step
 * and makes the next object selectable. Either way the script disables itself after acting.
 */
using UnityEngine;
using DG.Tweening;
using Photon.Pun;

namespace GameS
{
    public class Dig_burial_SIN_Mission_Interactive : InteractiveObject
    {
        public InteractiveObject nextMissionInteractiveObject;
        public GameObject digedObject;
        public bool isSelfie;


        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Dig_burial_SIN)
            {
                if (!isSelfie)
                {
                    digedObject.SetActive(true);

                    gameObject.SetActive(false);
                } else
                {
                   
                    NotesManager.Instance.ShowNote("Selfie_in_burial");

                    Dig_burial_SIN_Mission.CompleteMission();
                    nextMissionInteractiveObject.canSelect = true;
                }

                enabled = false;
            }

        }
    }
}
