/*
 * Static classes form mission chains whose steps hand control to each other. Each AcceptMission
 * resets its counters, sets MissionsManager's currentMission, then calls Mission.AcceptMission,
 * which clears the per-tick OnTracking delegate and refreshes the HUD; a timed step subscribes its
 * tick only after that call, since the clear would remove it. In RIV the meeting leads to finding
 * proofs or straight to escape, and escape ends the game; in VAC three mushrooms lead to killing
 * the enemy; in SIN each completion accepts the next step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Photon.Pun;
using ExitGames.Client.Photon;

namespace GameS
{
    public class Mission
    {
        public static void AcceptMission()
        {
            // Clearing the delegate drops the previous step's tick, so at most one mission ticks
            // at a time.
            MissionsManager.Instance.OnTracking = null;
            GameUIManager.Instance.UpdateMissionUI();
        }
    }



//RIV
    public class Meeting_RIV_Mission
    {
        public static float guestMeters;
        public static float houseDamage;

        public static void AcceptMission()
        {
            // The meeting starts 13000 metres away with an undamaged house.
            guestMeters = 13000;
            houseDamage = 0;

            MissionsManager.Instance.currentMission = MissionNames.Meeting_RIV;
            Mission.AcceptMission();
            MissionsManager.Instance.OnTracking += CalculateGuestMeters;
        }

        static void CalculateGuestMeters()
        {
            // The cast truncates after the subtraction, so each tick drops to the whole number
            // below: 13000 minus a 0.02 s frame becomes 12999.
            guestMeters = (int)(guestMeters -= Time.deltaTime);
            GameUIManager.Instance.OnMeetingMeters_Update();

            if(guestMeters <= 0)
            {
                guestMeters = 0;

                // Damage up to and including 75 moves on to finding proofs; above 75 goes straight
                // to escape without proof.
                if(houseDamage <= 75)
                {
                    FindProofs_RIV_Mission.AcceptMission();
                }
                else
                {
                    Escape_RIV_Mission.AcceptMission(false);
                }
            }
        }
    }


    public class FindProofs_RIV_Mission
    {
        public static float timerMin;
        public static float timerSec;

        public static void AcceptMission()
        {
            // Starts at 8:00: the first tick takes seconds below zero, which rolls the clock to 7
            // minutes and 60 seconds, so the next display reads 7:59.
            timerMin = 8;
            timerSec = 0;

            MissionsManager.Instance.currentMission = MissionNames.FindProofs_RIV;

            (GameManager.Instance as GameNetworkManager).EnableProof();

            Mission.AcceptMission();
            MissionsManager.Instance.OnTracking += FindProofsTimer;
        }


        static void FindProofsTimer()
        {
            timerSec -= Time.deltaTime;
            GameUIManager.Instance.OnFindProofsTimer_Update();

            if(timerSec <= 0)
            {
                timerSec = 60;
                timerMin -= 1;

                // Once minutes drop below zero, about eight minutes after acceptance, the step
                // gives way to an escape without proof.
                if(timerMin < 0)
                {
                   Escape_RIV_Mission.AcceptMission(false);
                }
            }
        }

        /// <summary>
        /// Finishing in time carries the proof into the escape.
        /// </summary>
        public static void CompleteMission()
        {
            Escape_RIV_Mission.AcceptMission(true);
        }
    }


    public class Escape_RIV_Mission
    {
        public static float timerMin;
        public static float timerSec;
        static bool isHelicopter;
        static bool _isProof;

        public static void AcceptMission(bool isProof)
        {
            // Two minutes: the first tick rolls to 1:60, the roll down to 0 minutes calls the
            // helicopter, and the roll below zero about a minute later ends the game as a human
            // win.
            timerMin = 2;
            timerSec = 0;
            _isProof = isProof;
            // Resetting the flag lets each new escape call the helicopter once more.
            isHelicopter = false;

            MissionsManager.Instance.currentMission = MissionNames.Escape_RIV;

            Mission.AcceptMission();
            MissionsManager.Instance.OnTracking += EscapeTimer;
        }

        static void EscapeTimer()
        {
            timerSec -= Time.deltaTime;
            GameUIManager.Instance.OnEscapeTimer_Update();

            if(timerSec <= 0)
            {
                timerSec = 60;
                timerMin -= 1;

                if(timerMin < 1 && isHelicopter == false)
                {
                    (GameManager.Instance as GameNetworkManager).OnHelicopter_Call(_isProof);
                    isHelicopter = true;
                }

                if(timerMin < 0)
                {
                    GameManager.Instance.EndGame(GameEndCondition.Human_Win);
                }
            }
        }
    }
#region VAC

    public class Collect_mushrooms_VAC_Mission
    {
        public static int mushCount;

        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Collect_mushrooms_VAC;
            mushCount = 0;

            Mission.AcceptMission();
        }

        public static void PickUpMushroom()
        {
            mushCount++;

            // The third pickup moves on to killing the enemy.
            if(mushCount >= 3)
            {
                Kill_enemy_VAC_Mission.AcceptMission();
            }
        }
    }

    public class Kill_enemy_VAC_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Kill_enemy_VAC;

            Mission.AcceptMission();
        }
    }

#endregion


#region SIN
    public class Infiltrate_the_house_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Infiltrate_the_house_SIN;

            Mission.AcceptMission();
        }

        /// <summary>
        /// Completing the infiltration starts the night key search.
        /// </summary>
        public static void CompleteMission()
        {
            Find_DoorKey_Night_SIN_Mission.AcceptMission();
        }
    }

    public class Find_DoorKey_Night_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Find_DoorKey_Night_SIN;

            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Take_a_pets_place_SIN_Mission.AcceptMission();
        }
    }

    public class Take_a_pets_place_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Take_a_pets_place_SIN;

            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
        }
    }

    public class Infiltrate_in_suspect_room_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Infiltrate_in_suspect_room_SIN;

            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Find_something_strange_SIN_Mission.AcceptMission();
        }
    }

    public class Find_something_strange_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Find_something_strange_SIN;

            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Find_a_book_SIN_Mission.AcceptMission();
        }
    }

    public class Find_a_book_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Find_a_book_SIN;

            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Find_out_what_that_means_SIN_Mission.AcceptMission();
        }
    }

#endregion


}
