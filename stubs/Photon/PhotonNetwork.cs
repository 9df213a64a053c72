// Stand-in for Photon PUN (Photon.Pun): one process, one client, the server answering in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    public class ServerSettings { public AppSettings AppSettings = new AppSettings(); }

    public static class PhotonNetwork
    {
        public static ServerSettings PhotonServerSettings { get; private set; }
        public static ClientState NetworkClientState { get; private set; }
        public static string CloudRegion { get; private set; }
        public static bool AutomaticallySyncScene { get; set; }
        public static Player LocalPlayer { get; private set; }
        public static Room CurrentRoom { get; private set; }
        public static bool InRoom => CurrentRoom != null;
        public static bool IsMasterClient => CurrentRoom != null && CurrentRoom.master == LocalPlayer;
        public static Player[] PlayerList => CurrentRoom == null ? new Player[0] : CurrentRoom.players.ToArray();
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }

        internal static readonly Dictionary<string, RoomInfo> listed = new Dictionary<string, RoomInfo>();
        internal static readonly List<PhotonView> views = new List<PhotonView>();
        static readonly List<(int frame, Action act)> queue = new List<(int frame, Action act)>();

        static PhotonNetwork()
        {
            Host.FrameUpdate += Dispatch;
            Host.Resetting += Clear;
            Clear();
        }

        static void Clear()
        {
            PhotonServerSettings = new ServerSettings();
            NetworkClientState = ClientState.PeerCreated;
            CloudRegion = null;
            AutomaticallySyncScene = false;
            LocalPlayer = new Player("", null);
            CurrentRoom = null;
            listed.Clear();
            views.Clear();
            queue.Clear();
        }

        // What the server answers arrives with the next frame, as the real client reads it in its update loop.
        internal static void Later(Action act) => queue.Add((Time.frameCount, act));

        static void Dispatch()
        {
            int now = Time.frameCount;
            List<(int frame, Action act)> due = queue.FindAll(q => q.frame < now);
            queue.RemoveAll(q => q.frame < now);
            foreach ((int frame, Action act) q in due) q.act();
        }

        internal static void Call(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (MonoBehaviourPunCallbacks c in UnityEngine.Object.FindObjectsOfType<MonoBehaviourPunCallbacks>())
                if (c && c.enabled && c.gameObject.activeInHierarchy)
                    try { callback(c); }
                    catch (Exception e) { Debug.LogException(e); }
        }

        static bool OnMaster(string operation)
        {
            if (NetworkClientState == ClientState.ConnectedToMasterServer || NetworkClientState == ClientState.JoinedLobby) return true;
            Debug.LogError(operation + " needs the master server; the client is " + NetworkClientState);
            return false;
        }

        static void ToMaster()
        {
            NetworkClientState = ClientState.ConnectedToMasterServer;
            Call(c => c.OnConnectedToMaster());
        }

        public static bool ConnectUsingSettings()
        {
            if (NetworkClientState != ClientState.PeerCreated && NetworkClientState != ClientState.Disconnected) return false;
            NetworkClientState = ClientState.ConnectingToMasterServer;
            string region = PhotonServerSettings.AppSettings.FixedRegion;
            // With no fixed region this reports "eu"; PUN itself pings the regions and picks the
            // best one.
            CloudRegion = string.IsNullOrEmpty(region) ? "eu" : region;
            Later(() => { if (NetworkClientState == ClientState.ConnectingToMasterServer) ToMaster(); });
            return true;
        }

        public static void Disconnect()
        {
            if (NetworkClientState == ClientState.PeerCreated || NetworkClientState == ClientState.Disconnected) return;
            NetworkClientState = ClientState.Disconnected;
            CurrentRoom = null;
            Later(() => Call(c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic)));
        }

        public static bool JoinLobby()
        {
            if (!OnMaster("JoinLobby")) return false;
            // Only OnRoomListUpdate is raised, with every listed room; PUN also calls
            // OnJoinedLobby, which has no counterpart among these callbacks.
            Later(() =>
            {
                if (NetworkClientState != ClientState.ConnectedToMasterServer) return;
                NetworkClientState = ClientState.JoinedLobby;
                Call(c => c.OnRoomListUpdate(listed.Values.ToList()));
            });
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
        {
            if (!OnMaster("CreateRoom")) return false;
            NetworkClientState = ClientState.Joining;
            RoomOptions options = roomOptions ?? new RoomOptions();
            var room = new Room(roomName, options.CustomRoomProperties, options.MaxPlayers);
            Later(() => { if (NetworkClientState == ClientState.Joining) Enter(room, true); });
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!OnMaster("JoinRoom")) return false;
            ClientState back = NetworkClientState;
            NetworkClientState = ClientState.Joining;
            Later(() =>
            {
                if (NetworkClientState != ClientState.Joining) return;
                // Only rooms put in the lobby list through PhotonHost.ListRoom can be joined here;
                // PUN lets a client join any open room on the server by name.
                listed.TryGetValue(roomName ?? "", out RoomInfo info);
                if (info == null || info.PlayerCount >= info.MaxPlayers)
                {
                    NetworkClientState = back;
                    short code = info == null ? (short)32758 : (short)32765;
                    string message = info == null ? $"Game \"{roomName}\" does not exist" : $"Game \"{roomName}\" is full";
                    Call(c => c.OnJoinRoomFailed(code, message));
                    return;
                }
                // The players already there are the host's side; the first it adds becomes master.
                Enter(new Room(info.Name, info.CustomProperties, info.MaxPlayers), false);
            });
            return true;
        }

        static void Enter(Room room, bool asMaster)
        {
            NetworkClientState = ClientState.Joined;
            CurrentRoom = room;
            room.Add(LocalPlayer);
            if (asMaster) room.master = LocalPlayer;
            Call(c => c.OnJoinedRoom());
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (CurrentRoom == null) return false;
            CurrentRoom = null;
            NetworkClientState = ClientState.Leaving;
            Later(() =>
            {
                Call(c => c.OnLeftRoom());
                if (NetworkClientState == ClientState.Leaving) ToMaster();
            });
            return true;
        }

        public static bool SetPlayerCustomProperties(Hashtable customProperties)
        {
            // Merges into the local player at once and raises no callback, whereas PUN in a room
            // reports the change to clients through OnPlayerPropertiesUpdate.
            LocalPlayer.CustomProperties.Merge(customProperties);
            return true;
        }

        /// <summary>
        /// Loads the scene in this process only; in PUN, a master client with
        /// AutomaticallySyncScene also makes the other clients load it.
        /// </summary>
        public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

        public static PhotonView GetPhotonView(int viewID) => views.Find(v => v && v.ViewID == viewID);
    }

    // The host's side of the server: remote players and rooms listed in the lobby.
    public static class PhotonHost
    {
        public static Player AddRemotePlayer(string nickName, Hashtable props = null)
        {
            Room room = PhotonNetwork.CurrentRoom ?? throw new InvalidOperationException("AddRemotePlayer needs the client in a room");
            var player = new Player(nickName, props);
            PhotonNetwork.Later(() =>
            {
                if (PhotonNetwork.CurrentRoom != room) return;
                room.Add(player);
                if (room.master == null) room.master = player;
                PhotonNetwork.Call(c => c.OnPlayerEnteredRoom(player));
            });
            return player;
        }

        public static void RemoveRemotePlayer(string nickName)
        {
            Room room = PhotonNetwork.CurrentRoom;
            PhotonNetwork.Later(() =>
            {
                Player player = room?.players.Find(p => p != PhotonNetwork.LocalPlayer && p.NickName == nickName);
                if (player == null || PhotonNetwork.CurrentRoom != room) return;
                room.players.Remove(player);
                if (room.master == player) room.master = PhotonNetwork.LocalPlayer;
                PhotonNetwork.Call(c => c.OnPlayerLeftRoom(player));
            });
        }

        // An RPC that the other client sends to its copy of `view`; the server hands it on with the next frame.
        public static void RemoteRPC(PhotonView view, string methodName, params object[] parameters) =>
            PhotonNetwork.Later(() => view.RPC(methodName, RpcTarget.Others, parameters));

        public static void ListRoom(string name, Hashtable props, int playerCount, int maxPlayers)
        {
            var info = new RoomInfo(name, props, maxPlayers) { count = playerCount };
            PhotonNetwork.listed[name] = info;
            ToLobby(info);
        }

        public static void UnlistRoom(string name)
        {
            if (PhotonNetwork.listed.Remove(name)) ToLobby(new RoomInfo(name, null, 0) { RemovedFromList = true });
        }

        static void ToLobby(RoomInfo info)
        {
            if (PhotonNetwork.NetworkClientState != ClientState.JoinedLobby) return;
            PhotonNetwork.Later(() =>
            {
                if (PhotonNetwork.NetworkClientState == ClientState.JoinedLobby)
                    PhotonNetwork.Call(c => c.OnRoomListUpdate(new List<RoomInfo> { info }));
            });
        }
    }
}
