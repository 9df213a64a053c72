/*
 * Serializable UI references for the main menu. They cover connection screens, region selection,
 * the lobby list, and the room screen with its player slots and start button, plus a map dropdown
 * and role texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using GameS;

// Data
[System.Serializable]
public struct MainMenuManagerData
{
    public Animator settingsWindowAnimator;
    public Animator lobbyListAnimator;
    public GameObject connectingToServersScreen;
    public GameObject connectingScreen;
    public GameObject regionSelectScreen;
    public Dropdown regionDropdown;
    /// <summary>
    /// Typed as Selectable, the UnityEngine.UI base class, so buttons and other control types can
    /// share one array.
    /// </summary>
    public Selectable[] multiplayerBtns;
    public GameObject reConnectBtn;
    public InputField connectRoomField;
    public Transform lobbyListParent;
    public GameObject lobbyPrefab;
    public GameObject roomScreen;
    public GameObject[] roomPlayers;
    public GameObject roomStartGameBtn;
    public Dropdown mapDropdown;
    public Text dogRoleText;
    public Text humanRoleText;
}
