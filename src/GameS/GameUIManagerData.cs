/*
 * Serializable bundle of references for the in-game UI. It holds screens for game, human, dog,
 * waiting, pause and settings; end-of-game title and stat texts; mission panels, timers and
 * notification; and role-specific reload, HP, power and poop indicators. Every field is public, so
 * all are serialized and set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct GameUIManagerData
    {
        public GameObject gameScreen;
        public GameObject humanScreen;
        public GameObject dogScreen;
        public GameObject waitingForPlayersScreen;
        public GameObject pauseScreen;
        public GameObject settingsScreen;

        /// <summary>
        /// Header attributes only group fields in the Inspector; they do not change serialization.
        /// </summary>
        [Header("Game end")]
        public GameObject gameEndScreen;
        public LocalizationComponent gameEndTitle;
        public Text gameEndScreenDamageText;
        public Text gameEndScreenDogKicksText;
        public Text gameEndScreenHumanFallsText;

        [Header("Game")]
        public GameObject guestMissionBar;
        public Image HPIndicator;
        public GameObject powerIndicatorObject;
        public Image powerIndicator;

        [Header("Mission")]
        public GameObject missionsField;
        /// <summary>
        /// Start and complete positions plus a smoothing value for moving the missions field
        /// between two placements.
        /// </summary>
        public Vector3 missionFieldBeginPos;
        public Vector3 missionFieldComletePos;
        public float missionFieldSmooth;
        public Text missionText;
        public GameObject guestMissionScreen;
        public GameObject findProofsMissionScreen;
        public GameObject escapeMissionScreen;
        public Image houseDamageIndicator;
        public Text houseDamageIndicatorText;
        public Text guestMetersText;
        public Text findProofsTimerText;
        public Text escapeTimerText;
        public GameObject missionNotification;

        [Header("Dog")]
        public Text dogPosInfoText;
        public Animator dogStandAlertAnimator;
        public GameObject spittleReloadingIndicatorObject;
        public Image spittleReloadingIndicator;
        public Image poopIndicator;

        [Header("Human")]
        public GameObject kickReloadingIndicatorObject;
        public Image kickReloadingIndicator;
        public Image spittleSplash;
    }
}
