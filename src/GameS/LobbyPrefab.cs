/*
 * Fills one lobby list entry from a Photon room's custom properties and, when asked, joins that
 * room by the stored lobby ID.
 */
using UnityEngine;
using Photon.Realtime;
using UnityEngine.UI;

namespace GameS
{
    public class LobbyPrefab : MonoBehaviour
    {
        public RoomInfo RoomInfo { get; private set; }
        string lobbyID;

        [SerializeField] Image lobbyAvatar;
        [SerializeField] Text lobbyName;
        [SerializeField] Text lobbyCount;

        public void SetLobbyInfo(RoomInfo info)
        {
            RoomInfo = info;
            // Each custom property lookup expects its key in the room's properties; if a key is
            // missing, this method ends in an exception.
            lobbyID = info.CustomProperties["LobbyID"].ToString();
            lobbyAvatar.sprite = MainMenuManager.Instance.GetPlayerAvatar(info.CustomProperties["MasterCSteamID"].ToString());
            lobbyName.text = info.CustomProperties["LobbyName"].ToString();
            // Shows occupancy as current over maximum, so 2 players in a 4-player room give "2/4".
            lobbyCount.text = $"{info.PlayerCount}/{info.MaxPlayers}";
        }

        public void JoinToLobby()
        {
            MainMenuNetworkManager.Instance.JoinToRoom(lobbyID);
        }
    }
}
