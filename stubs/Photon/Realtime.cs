// Stand-in for Photon PUN (Photon.Realtime): one process, one client, the server answering in-process.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public enum ClientState { PeerCreated, ConnectingToMasterServer, ConnectedToMasterServer, JoinedLobby, Joining, Joined, Leaving, Disconnected }

    public enum DisconnectCause { None, DisconnectByClientLogic }

    public interface ILobbyCallbacks
    {
        void OnRoomListUpdate(List<RoomInfo> roomList);
    }

    public class AppSettings { public string FixedRegion; }

    public class TypedLobby { }

    public class RoomOptions
    {
        public int MaxPlayers;
        public Hashtable CustomRoomProperties;
        /// <summary>
        /// Not read by CreateRoom here; PUN sends only these keys to the lobby list.
        /// </summary>
        public string[] CustomRoomPropertiesForLobby;
    }

    public class Player
    {
        public string NickName { get; set; }
        public Hashtable CustomProperties { get; }

        internal Player(string nickName, Hashtable props)
        {
            NickName = nickName;
            CustomProperties = props == null ? new Hashtable() : props.Copy();
        }
    }

    public class RoomInfo
    {
        internal int count;
        public string Name { get; }
        public Hashtable CustomProperties { get; }
        public int MaxPlayers { get; }
        public virtual int PlayerCount => count;
        public bool RemovedFromList { get; internal set; }

        internal RoomInfo(string name, Hashtable props, int maxPlayers)
        {
            Name = name;
            CustomProperties = props == null ? new Hashtable() : props.Copy();
            MaxPlayers = maxPlayers;
        }
    }

    public class Room : RoomInfo
    {
        internal readonly List<Player> players = new List<Player>();
        internal Player master;

        /// <summary>
        /// Only stored here; in PUN a closed room refuses joins and a hidden one leaves the lobby
        /// list.
        /// </summary>
        public bool IsOpen { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public override int PlayerCount => players.Count;

        internal Room(string name, Hashtable props, int maxPlayers) : base(name, props, maxPlayers) { }

        internal void Add(Player player) => players.Add(player);

        // The server applies the change, unless an expected value no longer holds, and tells every client, this one
        // included, with the next frame; only then does CustomProperties hold it.
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null)
        {
            PhotonNetwork.Later(() =>
            {
                if (PhotonNetwork.CurrentRoom != this || expectedProperties != null && expectedProperties.Any(kv => !Equals(CustomProperties[kv.Key], kv.Value))) return;
                CustomProperties.Merge(propertiesToSet);
                PhotonNetwork.Call(c => c.OnRoomPropertiesUpdate(propertiesToSet));
            });
            return true;
        }
    }
}
