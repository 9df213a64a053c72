/*
 * Runs the main-menu multiplayer lobby over Steam and Photon. Creating a room first requests a
 * friends-only Steam lobby; its callback then creates a two-player Photon room named after the
 * lobby's Steam ID. Inside the room, the Dog and Human roles and the map are stored as room custom
 * properties, and "Null" marks a free role. The master client chooses the map, controls room
 * visibility and starts the game. Photon callbacks pass each change on to MainMenuManager, either
 * directly or through RPCs sent to all clients.
 */
using Photon.Pun;
using Photon.Realtime;

using ExitGames.Client.Photon;
using Steamworks;
using System.Collections.Generic;
using UnityEngine;

namespace GameS
{
    public class MainMenuNetworkManager : MonoBehaviourPunCallbacks, ILobbyCallbacks
    {
        /// <summary>
        /// Assigned in Awake, so the most recently woken instance is the one stored.
        /// </summary>
        public static MainMenuNetworkManager Instance;

        /// <summary>
        /// Holds the Steam callback object through which OnLobbyCreated is reached.
        /// </summary>
        protected Callback<LobbyCreated_t> LobbyCreated_t;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {

            // Other clients follow the scene the master loads, which is why StartGame lets only
            // the master call Scene.PhotonLoadScene.
            PhotonNetwork.AutomaticallySyncScene = true;
            PhotonNetwork.NickName = SteamFriends.GetPersonaName();

            Hashtable playerProperties = new Hashtable();
            // The Steam ID is published as a string player property so other clients can read it.
            playerProperties.Add("SteamID", SteamUser.GetSteamID().ToString());
            PhotonNetwork.SetPlayerCustomProperties(playerProperties);

            SteamCallbacksInit();
        }

        private void SteamCallbacksInit()
        {
            // Without an initialized Steam client no callback is registered, so a lobby request
            // from CreateRoom never reaches OnLobbyCreated.
            if (SteamManager.Initialized)
            {
                LobbyCreated_t = Callback<LobbyCreated_t>.Create(OnLobbyCreated);
            }
        }

        public void CreateRoom(MultiplayerGameMode mode)
        {
            // This only requests the lobby; the Photon room is created later in OnLobbyCreated,
            // with two players to match the two lobby members.
            SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypeFriendsOnly, 2);
        }

        public void JoinToRoom(string roomName)
        {
            PhotonNetwork.JoinRoom(roomName);
        }

        public void LeaveRoom()
        {
            if (PhotonNetwork.InRoom)
            {
                Scene.IsPhoton = false;

                // The master closes and hides the room before leaving so it drops out of other
                // clients' lobby lists.
                if (PhotonNetwork.IsMasterClient)
                {
                    PhotonNetwork.CurrentRoom.IsOpen = false;
                    PhotonNetwork.CurrentRoom.IsVisible = false;
                }
                PhotonNetwork.LeaveRoom();
            }
        }

        public Player[] GetRoomPlayers()
        {
            return PhotonNetwork.PlayerList;
        }

        public CSteamID GetRoomID()
        {
            // Relies on the room name being the decimal lobby ID set in OnLobbyCreated: a room
            // named "12345" gives CSteamID 12345, and a non-numeric name makes ulong.Parse throw.
            return new CSteamID(ulong.Parse(PhotonNetwork.CurrentRoom.Name));
        }


        public void StartGame()
        {
            // Both roles must be claimed first: with Dog held and Human still "Null", nothing
            // happens. A client that is not the master passes this check but loads nothing.
            if (PhotonNetwork.CurrentRoom.CustomProperties["Dog"].ToString() == "Null" ||
               PhotonNetwork.CurrentRoom.CustomProperties["Human"].ToString() == "Null")
                return;

            if (PhotonNetwork.IsMasterClient)
            {
                Scene.PhotonLoadScene();
            }
        }

        public override void OnConnectedToMaster()
        {
            MainMenuManager.Instance.OnConnectedToMaster();
            // Joining the lobby is what makes Photon deliver room lists to OnRoomListUpdate.
            PhotonNetwork.JoinLobby();
        }

        public override void OnDisconnected(DisconnectCause cause)
        {
            MainMenuManager.Instance.OnConnectToMasterFailed();
            // LeaveRoom acts only while still in a room, so a disconnect outside one only updates
            // the menu.
            LeaveRoom();
            MainMenuManager.Instance.OnDisconected();
        }

        public override void OnRoomListUpdate(List<RoomInfo> roomList)
        {
            MainMenuManager.Instance.OnLobbyList_Update(roomList);
        }

        public override void OnJoinRoomFailed(short returnCode, string message)
        {
            Debug.LogError(message);
        }

        public override void OnJoinedRoom()
        {
            Scene.IsPhoton = true;

            if (PhotonNetwork.IsMasterClient)
            {
                // Only the master stores the default map (Home, ID 0) on joining; for a freshly
                // created room, that is the creator.
                SetMap();
            }
            MainMenuManager.Instance.OnJoinedRoom();
            MainMenuManager.Instance.OnClick_HideLobbyList();
            // Sends the roles as read at join time to every client, this one included.
            UpdateRoomeRoles();
        }

        public override void OnLeftRoom()
        {
            Scene.IsPhoton = false;
            MainMenuManager.Instance.OnLeftRoom();
        }

        public override void OnPlayerEnteredRoom(Player newPlayer)
        {
            MainMenuManager.Instance.PlayerListUpdate();

            if (PhotonNetwork.IsMasterClient)
            {
                // With two players the room is full, so the master closes it and removes it from
                // the lobby list.
                PhotonNetwork.CurrentRoom.IsOpen = false;
                PhotonNetwork.CurrentRoom.IsVisible = false;
            }
        }

        public override void OnPlayerLeftRoom(Player otherPlayer)
        {
            MainMenuManager.Instance.PlayerListUpdate();

            if (PhotonNetwork.IsMasterClient)
            {
                // It reopens when a player leaves so a new partner can join, and the role the
                // departed player held is freed for them.
                PhotonNetwork.CurrentRoom.IsOpen = true;
                PhotonNetwork.CurrentRoom.IsVisible = true;
                foreach (string role in new[] { "Dog", "Human" })
                    if (PhotonNetwork.CurrentRoom.CustomProperties[role].ToString() == otherPlayer.NickName)
                        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { role, "Null" } });
            }
        }

        /// <summary>
        /// Room properties apply when the server answers; each client then shows the roles.
        /// </summary>
        public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged)
        {
            // Reads both roles from the full property set rather than only the changed keys, so
            // the menu always receives the pair.
            MainMenuManager.Instance.UpdateRoomRoles(PhotonNetwork.CurrentRoom.CustomProperties["Dog"].ToString(), PhotonNetwork.CurrentRoom.CustomProperties["Human"].ToString());
        }

        public void SetPlayerRole_Dog()
        {
            // Pressing Dog toggles the role. The holder releases it unconditionally, and anyone
            // else claims it only if it is free and they hold no role. For example, a player
            // holding Human gets nothing here until they release Human.
            if (PhotonNetwork.CurrentRoom.CustomProperties["Dog"].ToString() == PhotonNetwork.NickName)
            {
                PhotonNetwork.CurrentRoom.SetCustomProperties(
                    new Hashtable
                        {
                            { "Dog", "Null" }
                        });
            }
            else if(PhotonNetwork.CurrentRoom.CustomProperties["Dog"].ToString() == "Null" &&
                    !IsPlayerHasRole()) 
            { 
                // Claimed only if the role is still free on the server.
                PhotonNetwork.CurrentRoom.SetCustomProperties(
                    new Hashtable
                    {
                        { "Dog", PhotonNetwork.NickName }
                    }, new Hashtable { { "Dog", "Null" } });
            }
        }

        public void SetPlayerRole_Human()
        {
            // Works the same way as SetPlayerRole_Dog, for the Human slot.
            if (PhotonNetwork.CurrentRoom.CustomProperties["Human"].ToString() == PhotonNetwork.NickName)
            {
                PhotonNetwork.CurrentRoom.SetCustomProperties(
                    new Hashtable
                        {
                            { "Human", "Null" }
                        });
            }
            else if (PhotonNetwork.CurrentRoom.CustomProperties["Human"].ToString() == "Null" &&
                    !IsPlayerHasRole())
            {
                // The second table holds the expected value, so if the other player claimed Human
                // first, the server rejects this write.
                PhotonNetwork.CurrentRoom.SetCustomProperties(
                    new Hashtable
                    {
                        { "Human", PhotonNetwork.NickName }
                    }, new Hashtable { { "Human", "Null" } });
            }
        }

        public void SetMap(string mapName = "Home", int mapID = 0)
        {
            if (PhotonNetwork.IsMasterClient)
            {
                string scene;
                // Unknown map names fall back to the night scene; for example, SetMap("Vacation",
                // 1) stores "VacationGameScene MP" with MapID 1.
                switch (mapName)
                {
                    case "Home":
                        scene = "NightGameScene MP";
                        break;
                    case "Vacation":
                        scene = "VacationGameScene MP";
                        break;
                    default:
                        scene = "NightGameScene MP";
                        break;
                }

                PhotonNetwork.CurrentRoom.SetCustomProperties(
                    new Hashtable
                    {
                        { "Map", scene },
                        { "MapID", mapID },
                    });

                // The ID is also sent by RPC, so every client's menu updates.
                UpdateMap(mapID);
            }
        }

        private bool IsPlayerHasRole()
        {
            // True when the local nickname holds either slot; the role setters use this to stop
            // one player taking both roles.
            bool isHasRole = false;
            if (PhotonNetwork.CurrentRoom.CustomProperties["Dog"].ToString() == PhotonNetwork.NickName)
            {
                isHasRole = true;
            }

            if (PhotonNetwork.CurrentRoom.CustomProperties["Human"].ToString() == PhotonNetwork.NickName)
            {
                isHasRole = true;
            }

            return isHasRole;
        }

        private void UpdateRoomeRoles()
        {
            string dog = PhotonNetwork.CurrentRoom.CustomProperties["Dog"].ToString();
            string human = PhotonNetwork.CurrentRoom.CustomProperties["Human"].ToString();

            // Photon finds RPCs by name, so these strings must match the [PunRPC] method names
            // below.
            photonView.RPC("RPC_UpdateRoomRoles", RpcTarget.All, dog, human);
        }

        [PunRPC]
        public void RPC_UpdateRoomRoles(string dog, string human)
        {
            MainMenuManager.Instance.UpdateRoomRoles(dog, human);
        }

        private void UpdateMap(int mapID)
        {
            photonView.RPC("RPC_UpdateMap", RpcTarget.All, mapID);
        }

        [PunRPC]
        public void RPC_UpdateMap(int mapID)
        {
            MainMenuManager.Instance.UpdateMap(mapID);
        }

        #region Steam

        private void OnLobbyCreated(LobbyCreated_t param)
        {
            // Two players, matching the two-member Steam lobby requested in CreateRoom.
            RoomOptions roomOptions = new RoomOptions() { MaxPlayers = 2 };

            // These keys are exposed in lobby room listings, so the menu can show the host and
            // lobby without joining the room.
            roomOptions.CustomRoomPropertiesForLobby = new string[] { "LobbyName", "MasterCSteamID", "LobbyID" };
            roomOptions.CustomRoomProperties = new Hashtable
                                               {
                                                   { "MultiplayerGameMode", MultiplayerGameMode.PlayerVsPlayer.ToString()},
                                                   { "Dog", "Null"},
                                                   { "Human", "Null"},
                                                   // Read on joining, before SetMap's change applies.
                                                   { "MapID", 0},
                                               { "LobbyName", PhotonNetwork.NickName},
                                               { "MasterCSteamID", SteamUser.GetSteamID().ToString()},
                                               { "LobbyID", param.m_ulSteamIDLobby.ToString()}
                                               };


            // The room name is the Steam lobby ID, which GetRoomID parses back.
            PhotonNetwork.CreateRoom(param.m_ulSteamIDLobby.ToString(), roomOptions, null);
        }
        #endregion
    }
}
