/*
 * Holds the current mission that all mission classes share, starts missions by name or by enum
 * value, and tracks house damage. Each mission class's AcceptMission writes currentMission, and
 * the interactive objects compare against it before acting. On every physics step while the game
 * runs unpaused, or whenever a Photon session is active, subscribers to OnTracking are invoked.
 */
using UnityEngine;

namespace GameS
{
    public class MissionsManager : MonoBehaviour
    {
        public delegate void MissionTracking();

        public static MissionsManager Instance;

        /// <summary>
        /// Invoked from FixedUpdate with no arguments.
        /// </summary>
        public MissionTracking OnTracking;
        /// <summary>
        /// Written by each mission's AcceptMission and read by every interaction that checks the
        /// current step.
        /// </summary>
        public MissionNames currentMission;
        public MissionConfig[] missionConfigs;

        private void Awake()
        {
            Instance = this;
        }

        public void AcceptMission(string missionName)
        {
            // Accepts only a name that matches an enum member with exactly the same case; an
            // unknown name does nothing. Because member names are unique, at most one match runs.
            for (int i = 0; i < System.Enum.GetNames(typeof(MissionNames)).Length; ++i)
            {
                if (System.Enum.GetNames(typeof(MissionNames))[i] == missionName)
                {
                    AcceptMission((MissionNames)System.Enum.Parse(typeof(MissionNames), missionName, true));
                }
            }
        }

        public void AcceptMission(MissionNames mission)
        {
            // Hands off to the mission class's own AcceptMission, which sets currentMission; a
            // value not listed here does nothing.
            switch (mission)
            {
                case MissionNames.Meeting_RIV:
                    Meeting_RIV_Mission.AcceptMission();
                    break;

                case MissionNames.FindProofs_RIV:
                    FindProofs_RIV_Mission.AcceptMission();
                    break;

                case MissionNames.Collect_mushrooms_VAC:
                    Collect_mushrooms_VAC_Mission.AcceptMission();
                    break;

                case MissionNames.Kill_enemy_VAC:
                    Kill_enemy_VAC_Mission.AcceptMission();
                    break;

                //**************NIGHT MISSIONS************

                case MissionNames.Infiltrate_the_house_SIN:
                    Infiltrate_the_house_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Take_a_pets_place_SIN:
                    Take_a_pets_place_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Infiltrate_in_suspect_room_SIN:
                    Infiltrate_in_suspect_room_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Find_something_strange_SIN:
                    Find_something_strange_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Find_a_book_SIN:
                    Find_a_book_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Find_out_what_that_means_SIN:
                    Find_out_what_that_means_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Dig_burial_SIN:
                    Dig_burial_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Try_to_open_safe_SIN:
                    Try_to_open_save_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Find_combination_SIN:
                    Find_combination_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Open_safe_SIN:
                    Open_safe_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Find_out_what_the_key_is_SIN:
                    Find_out_what_the_key_is_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Break_a_rusted_lock_SIN:
                    Break_a_rusted_lock_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Enter_basement_SIN:
                    Enter_basement_SIN_Mission.AcceptMission();
                    break;

                case MissionNames.Return_to_base_SIN:
                    Return_to_base_SIN_Mission.AcceptMission();
                    break;
            }
        }

        public MissionConfig GetCurrentMissionInfo()
        {
            // Scans every config: the last entry whose missionName equals currentMission wins, and
            // if none matches, a new default MissionConfig is returned.
            MissionConfig config = new MissionConfig();
            for (int i = 0; i < missionConfigs.Length; ++i)
            {
                if (missionConfigs[i].missionName == currentMission)
                {
                    config = missionConfigs[i];
                }
            }

            return config;
        }

        public void AddHouseDamage(int damage)
        {
            Meeting_RIV_Mission.houseDamage += damage;
            // Keeps damage within 0 to 100, so a current value of 95 plus 10 becomes 100.
            Meeting_RIV_Mission.houseDamage = ClampDamage(Meeting_RIV_Mission.houseDamage);

            // The UI is refreshed only after the value has been clamped.
            GameUIManager.Instance.OnHouseDamage_Update();
        }

        public void CleanHouseDamage(int damage)
        {
            Meeting_RIV_Mission.houseDamage -= damage; 
            // A current value of 5 minus 20 clamps to 0, so cleaning never makes damage negative.
            Meeting_RIV_Mission.houseDamage = ClampDamage(Meeting_RIV_Mission.houseDamage);

            GameUIManager.Instance.OnHouseDamage_Update();
        }

        private float ClampDamage(float value)
        {
            return Mathf.Clamp(value, 0f, 100f);
        }

        private void FixedUpdate()
        {
            // While Scene.IsPhoton is true, tracking runs even when paused or before isGame is
            // set.
            if ((!GameManager.Instance.isPause && GameManager.Instance.isGame) || Scene.IsPhoton)
            {
                OnTracking?.Invoke();
            }
        }
    }
}
