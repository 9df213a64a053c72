/*
 * Drives the in-game HUD from calls made by missions, players and input, reached by other code
 * through the static Instance set in Awake, with every widget it touches held in the data field.
 * Mission changes go through UpdateMissionUI, which hides all mission panels, shows the one for
 * the current mission and builds a localization key for the mission text. Update handles only the
 * pause key and the Tab-held missions panel, and only while a game is running. Pause, game end and
 * exit also set cursor visibility and lock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Photon.Pun;

namespace GameS
{
    public class GameUIManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if more than one manager wakes, the last one wins.
        /// </summary>
        public static GameUIManager Instance;
        public GameUIManagerData data;


        void Awake()
        {
            Instance = this;
            // Records the panel's resting local position before any tween moves it;
            // OnMissionsKey_UnHold slides back to it and OnMissionsKey_Hold computes its offset
            // from it.
            data.missionFieldBeginPos = data.missionsField.transform.localPosition;
        }

        /// <summary>
        /// Online, the HUD and the screen for the given role are shown; offline, the dog screen is
        /// shown whatever the type.
        /// </summary>
        public void InitUI(PlayerType type)
        {
            data.gameScreen.SetActive(true);

            if (Scene.IsPhoton)
            {
                switch (type)
                {
                    case PlayerType.Human:
                        data.humanScreen.SetActive(true);
                        break;
                    case PlayerType.Dog:
                        data.dogScreen.SetActive(true);
                        break;
                }

                // Fills the house damage bar with the value the meeting mission already holds, so
                // the bar is current when the screen first appears.
                OnHouseDamage_Update();
            }
            else
            {
                data.dogScreen.SetActive(true);
            }
        }

        void DisableAllScreens()
        {
            data.gameScreen.SetActive(false);
            data.pauseScreen.SetActive(false);
        }

        /////////////////
        //CURSOR CONFIG//
        /////////////////

        public void ChangeCursorStatus(bool status)
        {
            // True shows and frees the cursor for menus; false hides it and locks it for play.
            Cursor.visible = status;
            
            if(status == true)
                Cursor.lockState = CursorLockMode.None;
            else
                Cursor.lockState = CursorLockMode.Locked;
        }


        ////////////////
        //MISSION UPD.//
        ////////////////

        public void UpdateMissionUI()
        {
            // Hiding every panel first leaves only the one the switch below turns on; the mushroom
            // and enemy missions have no panel, so none shows for them.
            ClearMissionUI();
            // Shows the badge and plays the mission sound on every mission change; holding Tab
            // hides the badge again.
            MissionNotification(true);

            if (Scene.IsPhoton)
            {
                //RIV
                string textKey = string.Empty;
                // Any mission outside these cases leaves the key prefix empty.
                switch (MissionsManager.Instance.currentMission)
                {
                    case MissionNames.Meeting_RIV:
                        data.guestMissionScreen.SetActive(true);
                        OnHouseDamage_Update();
                        textKey = "Meeting_";
                        break;
                    case MissionNames.FindProofs_RIV:
                        data.findProofsMissionScreen.SetActive(true);
                        textKey = "FindProofs_";
                        break;
                    case MissionNames.Escape_RIV:
                        data.escapeMissionScreen.SetActive(true);
                        textKey = "Escape_";
                        break;
                    case MissionNames.Collect_mushrooms_VAC:
                        textKey = "Collect_mushrooms_";
                        break;
                    case MissionNames.Kill_enemy_VAC:
                        textKey = "Kill_enemy_";
                        break;
                }

                string RIVEnding = string.Empty;
                // The scene name picks the key suffix; any other scene leaves it empty.
                switch (SceneManager.GetActiveScene().name)
                {
                    case "NightGameScene MP":
                        RIVEnding = "_RIV";
                        break;
                    case "VacationGameScene MP":
                        RIVEnding = "_VAC";
                        break;
                }

                // The key is prefix, then the first three characters of the player role's name,
                // then suffix: a role name starting with Dog in NightGameScene MP during the
                // meeting gives Meeting_Dog_RIV. The role name needs at least three characters, or
                // Substring throws.
                data.missionText.text = LocalizationManager.Instance.GetTextByKey(textKey + GameNetworkManager.playerRole.ToString().Substring(0,3) + RIVEnding);
            }
            else
            {
                // Offline, the mission enum's own name is the localization key.
                data.missionText.text = LocalizationManager.Instance.GetTextByKey(MissionsManager.Instance.currentMission.ToString());
            }
        }

        public void ClearMissionUI()
        {
            data.guestMissionScreen.SetActive(false);
            data.findProofsMissionScreen.SetActive(false);
            data.escapeMissionScreen.SetActive(false);
        }

        /// <summary>
        /// True also plays the mission sound; false only hides the badge.
        /// </summary>
        void MissionNotification(bool status)
        {
            if(status == true)
                AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.missionCompleteClip);

            data.missionNotification.SetActive(status);
        }


        ///////////////
        //END GAME.UI//
        ///////////////

        public void OnGame_End(GameEndCondition gameEndCondition)
        {
            // Hides the HUD and the pause screen so the end screen stands alone.
            DisableAllScreens();

            data.gameEndScreen.SetActive(true);

            // Each condition only sets the title's localization key; the text is loaded once, at
            // the end, after the key is in place.
            switch (gameEndCondition)
            {
                case GameEndCondition.Human_Win:
                    data.gameEndTitle.key = "game_UI_gameEnd_human";
                    break;
                case GameEndCondition.Dog_Win:
                    data.gameEndTitle.key = "game_UI_gameEnd_dog";
                    break;
                case GameEndCondition.Player_Leave:
                    data.gameEndTitle.key = "game_UI_gameEnd_playerLeave";
                    break;
                default:
                    Debug.LogError("JAKFDJASDJKAS");
                    break;
            }

            // The cursor is freed so the end screen can be clicked.
            ChangeCursorStatus(true);

            // Match statistics are read from the gameStats of the network game manager.
            var _gm = GameManager.Instance as GameNetworkManager;
            data.gameEndScreenDamageText.text = _gm.gameStats.damage.ToString();
            data.gameEndScreenDogKicksText.text = _gm.gameStats.dogKicks.ToString();
            data.gameEndScreenHumanFallsText.text = _gm.gameStats.humanFalls.ToString();

            data.gameEndTitle.LoadText();
        }


        /////////////////////
        //UPDATING CONDITIONS
        /////////////////////


        public void OnHouseDamage_Update()
        {
            // Damage is a 0 to 100 percentage: 30 fills the bar to 0.3 and prints 30%.
            data.houseDamageIndicator.fillAmount = Meeting_RIV_Mission.houseDamage / 100;
            data.houseDamageIndicatorText.text = Meeting_RIV_Mission.houseDamage + "%";
        }

        public void OnMeetingMeters_Update()
        {
            // Shows the remaining distance, which the meeting mission keeps as whole numbers.
            data.guestMetersText.text = Meeting_RIV_Mission.guestMeters.ToString() + "m";
        }

        public void OnFindProofsTimer_Update()
        {
            // Seconds are truncated and padded to two digits, so 7 min 5.9 s shows as "7:05".
            data.findProofsTimerText.text = FindProofs_RIV_Mission.timerMin + ":" + ((int)FindProofs_RIV_Mission.timerSec).ToString("00");
        }

        public void OnEscapeTimer_Update()
        {
            data.escapeTimerText.text = Escape_RIV_Mission.timerMin + ":" + ((int)Escape_RIV_Mission.timerSec).ToString("00");
        }


        /////////////////////
        //POWER INDICATOR.UI
        /////////////////////

        public void OnPowerIndicator_Update(float value)
        {
            // Takes a fill already in the 0 to 1 range and reveals the bar until
            // OnPowerIndicator_Complete hides it.
            data.powerIndicatorObject.SetActive(true);
            data.powerIndicator.fillAmount = value;
        }

        public void OnPowerIndicator_Complete()
        {
            data.powerIndicatorObject.SetActive(false);
        }


        //////////////////
        //HP INDICATOR.UI
        //////////////////

        public void OnHPIndicator_Update(float value)
        {
            // Health arrives as 0 to 100 and is scaled to a fill: 45 becomes 0.45.
            data.HPIndicator.fillAmount = value / 100;
        }


        /////////////////////
        //WAITING FOR PLAYERS
        /////////////////////

        public void OnAllPlayers_Waiting()
        {
            // Stays up until OnAllPlayers_Loaded hides it.
            data.waitingForPlayersScreen.SetActive(true);
        }

        public void OnAllPlayers_Loaded()
        {
            data.waitingForPlayersScreen.SetActive(false);
        }


        //////////////////
        //MISSIONS KEY.UI
        //////////////////


        void OnMissionsKey_Hold()
        {
            // Opening the panel counts as seeing the new mission, so the badge is hidden without
            // sound.
            MissionNotification(false);
            // The target works out to the completed position's Y: begin 100 and complete 300 give
            // 100 - (100 - 300) = 300. The slide takes half a second.
            data.missionsField.transform.DOLocalMoveY(data.missionFieldBeginPos.y - (data.missionFieldBeginPos.y - data.missionFieldComletePos.y), 0.5f);
        }


        void OnMissionsKey_UnHold()
        {
            data.missionsField.transform.DOLocalMoveY(data.missionFieldBeginPos.y, 0.5f);
        }

        ///////////////
        //PAUSE.UI
        ///////////////


        //INPUT MANAGER.CS ON-KEY EVENT
        public void OnPauseMenu_Call()
        {
            // Each call flips the pause flag; the pause screen and the cursor follow the new
            // value.
            GameManager.Instance.isPause = !GameManager.Instance.isPause;

            data.pauseScreen.SetActive(GameManager.Instance.isPause);
            // The settings panel is closed on both pausing and resuming, so each toggle starts
            // with it shut.
            OnClick_PauseMenuSettingsClose();
            ChangeCursorStatus(GameManager.Instance.isPause);

            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }

        public void OnClick_PauseMenuSettings()
        {
            data.settingsScreen.SetActive(true);
        }

        public void OnClick_PauseMenuSettingsClose()
        {
            data.settingsScreen.SetActive(false);
        }


        ///////////////
        //GRAB.UI
        ///////////////

        //DISABLE UI
        public void OnGrab_Begin()
        {
            // Hides the whole HUD for the grab; OnGrab_Complete restores it.
            data.gameScreen.SetActive(false);
        }

        //RESTORE UI
        public void OnGrab_Complete()
        {
            data.gameScreen.SetActive(true);
        }


        ///////////////
        //EXIT.UI
        ///////////////
        public void OnClick_Exit()
        {
            if(Scene.IsPhoton)
            {
                // Leaving the room and clearing the flag come before the scene load, so the flag
                // is already false when the main menu loads.
                PhotonNetwork.LeaveRoom(true);
                Scene.IsPhoton = false;
            }

            Scene.LoadScene("MainMenuScene", false);

            // Frees the cursor directly, with the same effect as ChangeCursorStatus(true).
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }


        ///////////////
        //DOG POS INFO.UI
        ///////////////

        //DOG.CS STAND EVENT
        public void OnDogPlayerPos_Update(bool stand)
        {
            // The prompt names the opposite stance: a standing dog is shown the fall text, a dog
            // not standing the stand text.
            if(stand == true)
                data.dogPosInfoText.text = LocalizationManager.Instance.GetTextByKey("game_UI_fall_text");
            else
                data.dogPosInfoText.text = LocalizationManager.Instance.GetTextByKey("game_UI_stand_text");
        }

        public void OnDogPlayerStandAlert()
        {
            // Starts the alert animation state on the alert's Animator.
            data.dogStandAlertAnimator.Play("GameUI_StandAlert");
        }


        ///////////////////////////
        //SPITTLE RELOADING INDICATOR
        ///////////////////////////

        public void OnSpittleReloadingIndicator_Update(float value)
        {
            // Same pattern as the power bar: a 0 to 1 fill, shown until the matching Complete call
            // hides it.
            data.spittleReloadingIndicatorObject.SetActive(true);
            data.spittleReloadingIndicator.fillAmount = value;
        }

        public void OnSpittleReloadingIndicator_Complete()
        {
            data.spittleReloadingIndicatorObject.SetActive(false);
        }


        ///////////////////
        //POOP INDICATOR.UI
        ///////////////////


        public void OnPoopIndicator_Update(float value)
        {
            // Takes 0 to 100, like the health bar.
            data.poopIndicator.fillAmount = value / 100;
        }


        //////////////////////////
        //KICK RELOADING.UI
        /////////////////////////

        public void OnKickReloadingIndicator_Update(float value)
        {
            data.kickReloadingIndicatorObject.SetActive(true);
            data.kickReloadingIndicator.fillAmount = value;
        }

        public void OnKickReloadingIndicator_Complete()
        {
            data.kickReloadingIndicatorObject.SetActive(false);
        }

        ///////////////////
        //SPITTLE SPLASH.UI
        ///////////////////

        public void OnSpittle()
        {
            // Each hit also sets a Steam achievement before the splash shows.
            Steamworks.SteamUserStats.SetAchievement("spittle_human_ach");

            data.spittleSplash.gameObject.SetActive(true);
            // Resetting to opaque white lets a new hit restart from full strength; DOFade then
            // takes alpha to 0 over two seconds.
            data.spittleSplash.color = Color.white;

            data.spittleSplash.DOFade(0, 2f);
        }



        private void Update()
        {
            // Input is read only while a game manager exists and reports a running game.
            if(GameManager.Instance != null && GameManager.Instance.isGame)
            {
                //PAUSE UI
                if(InputManager.Pause)
                    OnPauseMenu_Call();


                //MISSIONS KEY.UI
                if(Input.GetKey(KeyCode.Tab))
                {
                    // A tween toward the open or the closed position starts every frame, depending
                    // on whether Tab is held.
                    OnMissionsKey_Hold();
                }
                else
                {
                    OnMissionsKey_UnHold();
                }
            }
        }
    }
}
