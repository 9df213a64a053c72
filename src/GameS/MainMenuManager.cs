/*
 * Runs the main menu: it connects to the Photon master server, shows region, lobby list and room
 * state, and turns button clicks into calls on MainMenuNetworkManager. The class is a plain
 * MonoBehaviour, so its On methods named after Photon events run only when something calls them.
 * Region changes go through a disconnect: OnRegion_Change, or an unknown region in
 * RegionDropdown_Update, sets a fixed region and disconnects, and OnDisconected clears the lobby
 * list and reconnects with that setting. Steam supplies achievements, avatars, invites and lobby
 * join requests when it is initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

namespace GameS
{
    public class MainMenuManager : MonoBehaviour
    {
        public static MainMenuManager Instance;
        public MainMenuManagerData data;
        /// <summary>
        /// One entry per room shown in the lobby list, matched to rooms by name.
        /// </summary>
        public List<LobbyPrefab> lobbyList = new List<LobbyPrefab>();

        /// <summary>
        /// Kept in a field so the Steam callback created in SteamCallbacksInit stays referenced.
        /// </summary>
        protected Callback<GameLobbyJoinRequested_t> GameLobbyJoinRequested_t;
        protected Callback<GameRichPresenceJoinRequested_t> GameRichPresenceJoinRequested_t;


        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Instance.audioList.mainMenuMusicClip);
            // The achievement is set every time the main menu starts, when Steam is up.
            if (SteamManager.Initialized)
                SteamUserStats.SetAchievement("welcome_ach");

            // Runs every time the menu loads, so it has to cope with a client still connected from
            // an earlier visit.
            ConnectToServers();
            SteamCallbacksInit();
        }



        //CONNECT TO SERVERS
        public void ConnectToServers()
        {
            // Three cases: a client on the master server joins the lobby, one already in the lobby
            // only refreshes the menu, and any other state starts a fresh connection behind the
            // connecting screen.
            if(PhotonNetwork.NetworkClientState == ClientState.ConnectedToMasterServer)
            {
                // Already connected: the menu shows what OnConnectedToMaster shows.
                OnConnectedToMaster();

                PhotonNetwork.JoinLobby();
            }
            else if(PhotonNetwork.NetworkClientState == ClientState.JoinedLobby)
            {
                OnConnectedToMaster();
            }
            else
            {
                data.connectingToServersScreen.SetActive(true);
                PhotonNetwork.ConnectUsingSettings();
            }

            Debug.LogError(PhotonNetwork.NetworkClientState);
        }


        //STEAM CALLBACKS INIT
        void SteamCallbacksInit()
        {
            if (SteamManager.Initialized)
            {
                // Only lobby join requests are registered here.
                GameLobbyJoinRequested_t = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
            }
        }

        //ROOM PLAYERS UPD
        public void PlayerListUpdate()
        {
            // All slots are hidden first, so the slots of players who left go dark; players must
            // not outnumber the slots, since each one is written by index.
            for(int i = 0; i < data.roomPlayers.Length; i++)
            {
                data.roomPlayers[i].SetActive(false);
            }

            Player[] players = MainMenuNetworkManager.Instance.GetRoomPlayers();

            for(int i = 0; i < players.Length; i++)
            {
                data.roomPlayers[i].SetActive(true);
                data.roomPlayers[i].GetComponentInChildren<Text>().text = players[i].NickName;
                // The second child of each slot holds the avatar image; the SteamID room property
                // is parsed as a number for the Steam lookup, so it must be present and numeric.
                data.roomPlayers[i].transform.GetChild(1).GetComponent<Image>().sprite = GetPlayerAvatar(players[i].CustomProperties["SteamID"].ToString());
            }
        }


        public Sprite GetPlayerAvatar(string playerSteamID)
        {
            // ulong.Parse throws if the id is not a valid unsigned 64-bit number.
            return SteamManager.GetSmallAvatar(new CSteamID(ulong.Parse(playerSteamID)));
        }




        //////////////////
        //PHOTON.CALLBACKS
        //////////////////

        //ON CONNECETD TO SERVERS
        public void OnConnectedToMaster()
        {
            // Success enables every multiplayer button and hides the connecting screen and
            // reconnect button; OnConnectToMasterFailed below does the opposite and offers
            // reconnect.
            for(int i = 0; i < data.multiplayerBtns.Length; i++)
            {
                data.multiplayerBtns[i].interactable = true;
            }

            data.connectingToServersScreen.SetActive(false);
            data.reConnectBtn.SetActive(false);

            // Brings the dropdown in line with the region actually connected to.
            RegionDropdown_Update();
        }

        //ON CONNECT TO SERVERS FAILED
        public void OnConnectToMasterFailed()
        {
            for(int i = 0; i < data.multiplayerBtns.Length; i++)
            {
                data.multiplayerBtns[i].interactable = false;
            }

            data.connectingToServersScreen.SetActive(false);
            data.reConnectBtn.SetActive(true);
        }

        public void RegionDropdown_Update()
        {
            // The dropdown is disabled while its value is set in code, so OnRegion_Change ignores
            // the change and does not reconnect.
            data.regionDropdown.enabled = false;
            // Dropdown indexes 0, 1 and 2 stand for ru, eu and us, the same mapping
            // OnRegion_Change uses.
            switch(PhotonNetwork.CloudRegion)
            {
                case "ru":
                    data.regionDropdown.captionText.text = "RU";
                    data.regionDropdown.value = 0;
                    break;
                case "eu":
                    data.regionDropdown.captionText.text = "EU";
                    data.regionDropdown.value = 1;
                    break;
                case "us":
                    data.regionDropdown.captionText.text = "US";
                    data.regionDropdown.value = 2;
                    break;
                // Any other region forces eu and disconnects, so the next connection uses eu.
                default:
                    data.regionDropdown.captionText.text = "EU";
                    data.regionDropdown.value = 1;
                    PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "eu";
                    PhotonNetwork.Disconnect();
                    break;
            }
            data.regionDropdown.enabled = true;

            Debug.LogError(PhotonNetwork.CloudRegion);
        }



        //ON ROOM JOINED
        public void OnJoinedRoom()
        {
            data.roomScreen.SetActive(true);

            PlayerListUpdate();
            // The MapID room property must hold a boxed int, or this cast throws.
            UpdateMap((int)PhotonNetwork.CurrentRoom.CustomProperties["MapID"]);
            
            // Only the master client may start the game or change the map.
            if(PhotonNetwork.IsMasterClient)
            {
                data.roomStartGameBtn.SetActive(true);

                data.mapDropdown.interactable = true;
            }
            else
            {
                data.roomStartGameBtn.SetActive(false);

                data.mapDropdown.interactable = false;
            }
        }


        public void OnLeftRoom()
        {
            data.roomScreen.SetActive(false);
        }


        public void OnRegion_Change()
        {
            // A value that RegionDropdown_Update sets while the dropdown is disabled is not the
            // player's choice.
            if (!data.regionDropdown.enabled)
                return;

            // A value outside 0 to 2 leaves the fixed region as it was, but the client still
            // disconnects.
            switch(data.regionDropdown.value)
            {
                case 0:
                    PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "ru";
                    break;
                case 1:
                    PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "eu";
                    break;
                case 2:
                    PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "us";
                    break;
            }
            // OnDisconected reconnects with the region set here.
            PhotonNetwork.Disconnect();

            data.connectingToServersScreen.SetActive(true);
        }

        public void OnDisconected()
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed while the
            // loop walks the children by index.
            for(int i = 0; i < data.lobbyListParent.childCount; i++)
            {
                Destroy(data.lobbyListParent.GetChild(i).gameObject);
            }

            // The list is cleared too, so rooms reported after reconnecting get new entries.
            lobbyList.Clear();

            PhotonNetwork.ConnectUsingSettings();
        }


        ////////////////
        //BUTTONS.EVENTS
        ////////////////
        
        //PLAY SOLO
        public void OnClick_PlaySolo()
        {
            // Solo play leaves any room and disconnects after the mission menu load starts, so the
            // mission menu is not tied to a room.
            MainMenuNetworkManager.Instance.LeaveRoom();
            if (SteamManager.Initialized)
                SteamUserStats.SetAchievement("work_ach");
            Scene.LoadScene("MissionMenuScene", false);

            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);

            PhotonNetwork.Disconnect();
        }


        //MULTIPLAYER BTNS
        public void OnClick_ShowLobbyList()
        {
            // The animator's isShow flag records whether the list is open, so repeat clicks don't
            // replay the show animation; the list can't open while in a room.
            if(data.lobbyListAnimator.GetBool("isShow") == false && PhotonNetwork.InRoom == false)
            {
                data.lobbyListAnimator.Play("LobbyListShow");
                data.lobbyListAnimator.SetBool("isShow", true);
            }
        }

        public void OnClick_HideLobbyList()
        {
            if(data.lobbyListAnimator.GetBool("isShow") == true)
            {
                data.lobbyListAnimator.Play("LobbyListHide");
                data.lobbyListAnimator.SetBool("isShow", false);
            }
        }

        public void OnClick_CreateRoomVsPlayer()
        {
            MainMenuNetworkManager.Instance.CreateRoom(MultiplayerGameMode.PlayerVsPlayer);
            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);

            // Creating a player-versus-player room also closes the settings window; the AI variant
            // leaves it as it is.
            OnClick_SettingsHide();
        }

        public void OnClick_CreateRoomVsAI()
        {
            MainMenuNetworkManager.Instance.CreateRoom(MultiplayerGameMode.PlayersVsAI);
            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }

        public void OnClick_ConnectToRoom()
        {
            // Joins the room whose id the player typed in the field.
            MainMenuNetworkManager.Instance.JoinToRoom(data.connectRoomField.text);
            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }

        public void OnClick_Invite()
        {
            SteamFriends.ActivateGameOverlayInviteDialog(MainMenuNetworkManager.Instance.GetRoomID());
        }


        //ROOM CONTROLLERS
        public void OnClick_LeaveRoom()
        {
            MainMenuNetworkManager.Instance.LeaveRoom();
            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }

        public void OnClick_StartGame()
        {
            MainMenuNetworkManager.Instance.StartGame();
            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }

        public void OnClick_Discord()
        {
            Application.OpenURL("https://discord.gg/example");

            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }


        //SETTINGS
        public void OnClick_Settings()
        {
            // Same isShow guard as the lobby list.
            if(data.settingsWindowAnimator.GetBool("isShow") == false)
            {
                data.settingsWindowAnimator.Play("SettingsShow");
                data.settingsWindowAnimator.SetBool("isShow", true);
            }
            Debug.LogError(PhotonNetwork.CloudRegion);

        }

        public void OnClick_SettingsHide()
        {
            if(data.settingsWindowAnimator.GetBool("isShow") == true)
            {
                data.settingsWindowAnimator.Play("SettingsHide");
                data.settingsWindowAnimator.SetBool("isShow", false);
            }
        }


        //EXIT
        public void OnClick_Exit()
        {
            Application.Quit();
            AudioManager.Instance.PlayUI(AudioManager.Instance.audioList.uiClickClip);
        }


        //////////////
        //UPD.METHODS
        //////////////
        
        //LOBBY UPD
        public void OnLobbyList_Update(List<RoomInfo> roomList)
        {
            // Removed rooms lose their entry if one exists; any other room gets an entry unless
            // one with the same name is already listed, in which case the old entry keeps the info
            // it was made with.
            foreach (RoomInfo room in roomList)
            {
                if(room.RemovedFromList == true)
                {
                    int index = lobbyList.FindIndex(x => x.RoomInfo.Name == room.Name);

                    if (index != -1)
                    {
                        Destroy(lobbyList[index].gameObject);
                        lobbyList.RemoveAt(index);
                    }
                }
                else
                {
                    bool isListed = false;

                    for (int i = 0; i < lobbyList.Count; i++)
                    {
                        for (int x = 0; x < lobbyList.Count; x++)
                        {
                            if (room.Name == lobbyList[x].RoomInfo.Name)
                            {
                                isListed = true;
                            }
                        }
                    }

                    if (isListed)
                        continue;

                    // New entries go under lobbyListParent, which OnDisconected empties.
                    LobbyPrefab lobby = Instantiate(data.lobbyPrefab, data.lobbyListParent).GetComponent<LobbyPrefab>();

                    lobby.SetLobbyInfo(room);
                    lobbyList.Add(lobby);
                }
            }
        }



        public void OnClick_SetPlayerRole_Dog()
        {
            MainMenuNetworkManager.Instance.SetPlayerRole_Dog();
        }

        public void OnClick_SetPlayerRole_Human()
        {
            MainMenuNetworkManager.Instance.SetPlayerRole_Human();
        }

        public void OnMap_Change()
        {
            // Passes both the option's label and its index.
            MainMenuNetworkManager.Instance.SetMap(data.mapDropdown.options[data.mapDropdown.value].text, data.mapDropdown.value);
        }


        public void UpdateRoomRoles(string dog, string human)
        {
            // The string Null marks a free role, shown as 0/1; any other value counts as taken,
            // 1/1.
            if(dog == "Null")
            {
                data.dogRoleText.text = "0/1";
            }
            else
            {
                data.dogRoleText.text = "1/1";
            }

            if(human == "Null")
            {
                data.humanRoleText.text = "0/1";
            }
            else
            {
                data.humanRoleText.text = "1/1";
            }
        }

        public void UpdateMap(int value)
        {
            // The room's MapID is used directly as the dropdown index.
            data.mapDropdown.value = value;
        }



        //STEAMWORKS CALLBACKS
        private void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t param)
        {
            // The Steam lobby id, turned into a string, is used as the room name to join.
            MainMenuNetworkManager.Instance.JoinToRoom(param.m_steamIDLobby.ToString());
        }
    }
}
