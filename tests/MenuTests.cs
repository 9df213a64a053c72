/*
 * Drives the main and mission menu scenes through their OnClick_ handlers and checks connection
 * state, room custom properties, UI widgets, scene loads, audio and the settings file. Server
 * replies and the UI changes they cause come on later frames, so most actions are followed by
 * Host.Run or Host.Step before anything is asserted. The helpers set up the shared situations:
 * InOwnRoom hosts a room, ListRoom publishes someone else's room with the properties the lobby
 * list reads, JoinTyped joins through the room-id field, and FriendEnters adds the second player.
 * The string "Friend" is both that player's name and the role value written into Dog or Human when
 * the tests give them a role.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using GameS;
using Photon.Pun;
using Photon.Realtime;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Lobby is the listed room's name and LobbyID. It also parses as a ulong, which lets the Steam
    /// invite test post it as a lobby id. FriendSteamID goes into the listed room's MasterCSteamID
    /// and the friend's SteamID player property, and the tests check that avatar sprite names end
    /// with it.
    /// </summary>
    const string Lobby = "109775240000000042", FriendSteamID = "76561198000000002";
    /// <summary>
    /// Menu and Click are read through MainMenuManager.Instance on every use rather than cached, so
    /// they always reach the manager of whichever main menu scene was loaded last.
    /// </summary>
    MainMenuManagerData Menu => MainMenuManager.Instance.data;
    MainMenuManager Click => MainMenuManager.Instance;
    /// <summary>
    /// Props reads the current room's properties. Outside a room PhotonNetwork.CurrentRoom is null,
    /// so using it there throws.
    /// </summary>
    static Hashtable Props => PhotonNetwork.CurrentRoom.CustomProperties;
    /// <summary>
    /// GetComponentInChildren returns the first Text found, searching the slot itself and then its
    /// children, so this reads the player name label of a room slot.
    /// </summary>
    static Text SlotName(GameObject slot) => slot.GetComponentInChildren<Text>();

    /// <summary>
    /// Hosts a versus-player room from a freshly loaded menu. The 0.1 s run lets the creation
    /// callback arrive, so CurrentRoom and the room screen are set when it returns.
    /// </summary>
    void InOwnRoom()
    {
        Load("MainMenuScene");
        Click.OnClick_CreateRoomVsPlayer();
        Host.Run(0.1f);
    }

    // Another player's room as the server lists it.
    static void ListRoom(string name = Lobby, string human = "Null") =>
        PhotonHost.ListRoom(name, new Hashtable { { "Dog", "Null" }, { "Human", human }, { "Map", "NightGameScene MP" }, { "MapID", 0 },
            { "LobbyName", "Friend" }, { "MasterCSteamID", FriendSteamID }, { "LobbyID", name } }, 1, 2);

    /// <summary>
    /// Fills the connect field and clicks connect as a user would, then runs 0.1 s so the join
    /// either completes or is refused before the caller asserts.
    /// </summary>
    void JoinTyped(string id)
    {
        Menu.connectRoomField.text = id;
        Click.OnClick_ConnectToRoom();
        Host.Run(0.1f);
    }

    /// <summary>
    /// Adds the second player to the current room. The 0.1 s run lets the menu fill slot 1 and
    /// react to the room being full.
    /// </summary>
    static void FriendEnters()
    {
        PhotonHost.AddRemotePlayer("Friend", new Hashtable { { "SteamID", FriendSteamID } });
        Host.Run(0.1f);
    }

    [Fact]
    public void MainMenuStartConnectsAndShowsRegion()
    {
        Load("MainMenuScene");
        // Loading the menu alone starts the menu music, grants welcome_ach and ends with the
        // client in the lobby.
        Assert.Equal("mainMenuMusicClip", AudioManager.Instance.musicSource.clip.name);
        Assert.True(AudioManager.Instance.musicSource.isPlaying);
        Assert.Contains("welcome_ach", SteamHost.Achievements);
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.NetworkClientState);
        Assert.All(Menu.multiplayerBtns, b => Assert.True(b.interactable));
        Assert.False(Menu.connectingToServersScreen.activeSelf);
        // Dropdown index 1 is captioned EU. RegionChangeReconnectsInTheChosenRegion shows that
        // index 2 selects "us".
        Assert.Equal("EU", Menu.regionDropdown.captionText.text);
        Assert.Equal(1, Menu.regionDropdown.value);
    }

    [Fact]
    public void WithoutSteamTheMenuStillConnectsAndPlaysSolo()
    {
        // With Steam marked uninitialised, the menu is still expected to reach the Photon lobby
        // and open the mission menu for solo play.
        SteamHost.Initialized = false;
        Load("MainMenuScene");
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.NetworkClientState);
        Click.OnClick_PlaySolo();
        Host.Run(0.1f);
        Assert.Equal("MissionMenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RegionChangeReconnectsInTheChosenRegion()
    {
        Load("MainMenuScene");
        ListRoom();
        Host.Run(0.1f);
        // The entry is kept so the test can check later that the reconnect destroyed it: Unity
        // objects compare false once destroyed.
        LobbyPrefab old = Click.lobbyList.Single();
        // Assigning the dropdown value raises its change event at once, so the fixed region, the
        // disconnect and the connecting screen can all be checked before any frame runs.
        Menu.regionDropdown.value = 2;
        Assert.Equal("us", PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion);
        Assert.Equal(ClientState.Disconnected, PhotonNetwork.NetworkClientState);
        Assert.True(Menu.connectingToServersScreen.activeSelf);
        // One more 0.1 s brings the reconnect in the new region and clears the old lobby list.
        Host.Run(0.1f);
        Assert.False(old);
        Assert.Equal("us", PhotonNetwork.CloudRegion);
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.NetworkClientState);
        Assert.False(Menu.connectingToServersScreen.activeSelf);
    }

    [Fact]
    public void RegionOutsideRuEuUsIsForcedToEuAndReconnects()
    {
        // The fixed region is set before loading, so the menu sees "asia" on start and must
        // replace it with "eu".
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "asia";
        // The longer 0.2 s run leaves room for both the first connection and the reconnect to eu.
        Load("MainMenuScene", 0.2f);
        Assert.Equal("eu", PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion);
        Assert.Equal("eu", PhotonNetwork.CloudRegion);
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.NetworkClientState);
        Assert.Equal("EU", Menu.regionDropdown.captionText.text);
        Assert.Equal(1, Menu.regionDropdown.value);
    }

    [Fact]
    public void PlaySoloLeavesTheRoomAndLoadsTheMissionMenu()
    {
        InOwnRoom();
        Room room = PhotonNetwork.CurrentRoom;
        Click.OnClick_PlaySolo();
        Host.Run(0.1f);
        // The hosted room is closed when solo play is chosen, and the client ends disconnected on
        // its way through LoadingScene to the mission menu.
        Assert.False(room.IsOpen);
        Assert.Contains("work_ach", SteamHost.Achievements);
        Assert.Equal(new[] { "MainMenuScene", "LoadingScene", "MissionMenuScene" }, SceneManager.loaded);
        Assert.Equal(ClientState.Disconnected, PhotonNetwork.NetworkClientState);
        Assert.Equal("missionSelectMusicClip", AudioManager.Instance.musicSource.clip.name);
    }

    [Fact]
    public void MenuPanelsShowAndHideExitAndDiscord()
    {
        Load("MainMenuScene");
        Animator lobbies = Menu.lobbyListAnimator, settings = Menu.settingsWindowAnimator;
        // The animator state names show the toggles working: show then hide for the lobby list.
        Click.OnClick_ShowLobbyList();
        Assert.Equal("LobbyListShow", lobbies.GetState());
        Click.OnClick_HideLobbyList();
        Assert.Equal("LobbyListHide", lobbies.GetState());
        Click.OnClick_Settings();
        settings.Play("Shown"); // the show animation has ended
        // A second Settings click while the window is already shown leaves it in Shown; only
        // SettingsHide closes it.
        Click.OnClick_Settings();
        Assert.Equal("Shown", settings.GetState());
        Click.OnClick_SettingsHide();
        Assert.Equal("SettingsHide", settings.GetState());
        // Once in a vs-AI room, the lobby list button is expected to leave the list hidden.
        Click.OnClick_CreateRoomVsAI();
        Host.Run(0.1f);
        Click.OnClick_ShowLobbyList();
        Assert.Equal("LobbyListHide", lobbies.GetState());
        // Exit and Discord are checked through the recorded quit flag and the single opened URL.
        Click.OnClick_Exit();
        Click.OnClick_Discord();
        Assert.True(Application.quitCalled);
        Assert.StartsWith("https://discord.gg/", Application.openedURLs.Single());
    }

    [Fact]
    public void CreateRoomMakesATwoPlayerRoomNamedByTheSteamLobby()
    {
        Load("MainMenuScene");
        // The settings window is open when the room is created; it is expected to be hidden at
        // once, before any frame runs.
        Click.OnClick_Settings();
        Click.OnClick_CreateRoomVsPlayer();
        Assert.Equal("SettingsHide", Menu.settingsWindowAnimator.GetState());
        Host.Run(0.1f);
        Room room = PhotonNetwork.CurrentRoom;
        // The room name must parse as a ulong, since it is named after the Steam lobby and is
        // later used as a CSteamID.
        Assert.True(ulong.TryParse(room.Name, out _));
        Assert.Equal(2, room.MaxPlayers);
        // Expected defaults: Dog and Human "Null" (no one in the role), LobbyName the local name
        // "Player", LobbyID equal to the room name, and map index 0, NightGameScene MP.
        Assert.Equal(new object[] { "Null", "Null", "Player", "76561198000000001", room.Name, "NightGameScene MP", 0 },
            new[] { "Dog", "Human", "LobbyName", "MasterCSteamID", "LobbyID", "Map", "MapID" }.Select(k => Props[k]));
        Assert.True(GameS.Scene.IsPhoton);
        Assert.True(Menu.roomScreen.activeSelf);
        Assert.True(Menu.roomStartGameBtn.activeSelf);
        Assert.True(Menu.mapDropdown.interactable);
        // Map index 0 is captioned Home. RoomRolesMapPlayersInviteAndLeave shows that index 1
        // stores VacationGameScene MP.
        Assert.Equal("Home", Menu.mapDropdown.captionText.text);
        Assert.Equal("Player", SlotName(Menu.roomPlayers[0]).text);
        Assert.Equal(("0/1", "0/1"), (Menu.dogRoleText.text, Menu.humanRoleText.text));
    }

    [Fact]
    public void LobbyListShowsEachRoomOnceDropsRemovedOnesAndJoins()
    {
        Load("MainMenuScene");
        // The same room is listed twice and another once. The count of 2 shows that a repeated
        // listing updates the existing entry instead of adding one.
        ListRoom();
        ListRoom("109775240000000043");
        ListRoom();
        Host.Run(0.1f);
        Assert.Equal(2, Click.lobbyList.Count);
        LobbyPrefab entry = Click.lobbyList[0], other = Click.lobbyList[1];
        Assert.Same(Menu.lobbyListParent, entry.transform.parent);
        Assert.EndsWith(FriendSteamID, entry.GetComponentInChildren<Image>().sprite.name);
        // The entry shows the LobbyName property and "players/max", here 1/2 from ListRoom's last
        // two arguments.
        Assert.Equal(new[] { "Friend", "1/2" }, entry.GetComponentsInChildren<Text>().Select(t => t.text));
        // Unlisting one room destroys only its entry; the surviving entry is the same object, not
        // rebuilt.
        PhotonHost.UnlistRoom("109775240000000043");
        Host.Run(0.1f);
        Assert.False(other);
        Assert.Same(entry, Click.lobbyList.Single());
        entry.JoinToLobby();
        Host.Run(0.1f);
        Assert.Equal(Lobby, PhotonNetwork.CurrentRoom.Name);
        Assert.True(Menu.roomScreen.activeSelf);
        // Joined as a guest, not the master: there is no start button and the map cannot be
        // changed.
        Assert.False(Menu.roomStartGameBtn.activeSelf);
        Assert.False(Menu.mapDropdown.interactable);
    }

    [Fact]
    public void RemovedRoomThatWasNeverListedIsIgnored()
    {
        Load("MainMenuScene");
        ListRoom();
        Host.Run(0.1f);
        // The server's notice of a room that came and went while this client was not looking.
        var gone = (RoomInfo)typeof(RoomInfo).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)[0].Invoke(new object[] { "elsewhere", null, 2 });
        typeof(RoomInfo).GetProperty("RemovedFromList").SetValue(gone, true);
        // The list update is delivered straight to the menu's network manager, and one frame lets
        // it act. The listed room must remain the only entry.
        MainMenuNetworkManager.Instance.OnRoomListUpdate(new List<RoomInfo> { gone });
        Host.Step();
        Assert.Equal(Lobby, Click.lobbyList.Single().RoomInfo.Name);
    }

    [Fact]
    public void JoinByTypedIdAndBySteamInvite()
    {
        Load("MainMenuScene");
        ListRoom();
        Host.Run(0.1f);
        JoinTyped(Lobby);
        Assert.Equal(Lobby, PhotonNetwork.CurrentRoom?.Name);
        Click.OnClick_LeaveRoom();
        Host.Run(0.1f);
        Assert.False(PhotonNetwork.InRoom);
        // A Steam lobby join request whose id equals the room name must join that room and open
        // the room screen, just like typing the id.
        SteamHost.Post(new GameLobbyJoinRequested_t { m_steamIDLobby = new CSteamID(ulong.Parse(Lobby)) });
        Host.Run(0.1f);
        Assert.Equal(Lobby, PhotonNetwork.CurrentRoom?.Name);
        Assert.True(Menu.roomScreen.activeSelf);
    }

    [Fact]
    public void JoiningARoomNameNoRoomHasIsRefusedAndLogged()
    {
        Load("MainMenuScene");
        var log = new StringWriter();
        // Console output is captured so the refusal message can be read. The finally block
        // restores stdout even if the join throws, so later tests still write to the console.
        TextWriter stdout = System.Console.Out;
        System.Console.SetOut(log);
        try { JoinTyped("404"); }
        finally { System.Console.SetOut(stdout); }
        Assert.Contains("\"404\" does not exist", log.ToString());
        Assert.False(PhotonNetwork.InRoom);
        Assert.False(Menu.roomScreen.activeSelf);
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.NetworkClientState);
    }

    [Fact]
    public void RoomRolesMapPlayersInviteAndLeave()
    {
        InOwnRoom();
        Room room = PhotonNetwork.CurrentRoom;
        // Each role shows once the server has applied it, with the next frame.
        Click.OnClick_SetPlayerRole_Dog();
        Host.Step();
        Assert.Equal(("Player", "1/1"), (Props["Dog"], Menu.dogRoleText.text));
        Click.OnClick_SetPlayerRole_Human();
        Host.Step();
        Assert.Equal(("Null", "0/1"), (Props["Human"], Menu.humanRoleText.text));
        Click.OnClick_SetPlayerRole_Dog();
        Host.Step();
        Assert.Equal(("Null", "0/1"), (Props["Dog"], Menu.dogRoleText.text));
        Click.OnClick_SetPlayerRole_Human();
        Host.Step();
        Assert.Equal(("Player", "1/1"), (Props["Human"], Menu.humanRoleText.text));

        // Map index 1 writes both the scene name and its index into the room properties.
        Menu.mapDropdown.value = 1;
        Host.Step();
        Assert.Equal(("VacationGameScene MP", 1), (Props["Map"], Props["MapID"]));

        FriendEnters();
        Assert.Equal("Friend", SlotName(Menu.roomPlayers[1]).text);
        Assert.EndsWith(FriendSteamID, Menu.roomPlayers[1].transform.GetChild(1).GetComponent<Image>().sprite.name);
        // With both places taken, the room is closed and hidden from the lobby list.
        Assert.False(room.IsOpen || room.IsVisible);
        // The friend holds Dog when leaving. Afterwards its slot is hidden, the room is listed
        // again, Dog returns to Null and the local Human role is untouched.
        room.SetCustomProperties(new Hashtable { { "Dog", "Friend" } });
        PhotonHost.RemoveRemotePlayer("Friend");
        Host.Run(0.1f);
        Assert.False(Menu.roomPlayers[1].activeSelf);
        Assert.True(room.IsOpen && room.IsVisible);
        Assert.Equal(("Null", "0/1", "Player"), (Props["Dog"], Menu.dogRoleText.text, Props["Human"]));

        Click.OnClick_Invite();
        // The invite dialog is opened for the Steam lobby whose id prints as the room name.
        Assert.Equal(room.Name, SteamHost.InviteDialogs.Single().ToString());
        Click.OnClick_LeaveRoom();
        // Leaving closes and hides the room at once, before the leave completes on later frames.
        Assert.False(room.IsOpen || room.IsVisible);
        Host.Run(0.1f);
        Assert.False(Menu.roomScreen.activeSelf);
        Assert.False(GameS.Scene.IsPhoton);
    }

    [Fact]
    public void RoleTakenByTheOtherPlayerStaysTheirs()
    {
        InOwnRoom();
        FriendEnters();
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { "Dog", "Friend" } });
        Host.Step();
        // The friend already holds Dog, so the local click must not take it over.
        Click.OnClick_SetPlayerRole_Dog();
        Host.Step();
        Assert.Equal(("Friend", "1/1"), (Props["Dog"], Menu.dogRoleText.text));
    }

    [Fact]
    public void StartGameLoadsTheRoomsMapWithGameUI()
    {
        InOwnRoom();
        FriendEnters();
        Click.OnClick_SetPlayerRole_Dog();
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { "Human", "Friend" } });
        Host.Step();
        // Local Dog and remote Human fill both roles, so the master's start loads LoadingScene,
        // then Game_UI, then the room's map.
        Click.OnClick_StartGame();
        Host.Run(0.1f);
        Assert.Equal(new[] { "MainMenuScene", "LoadingScene", "Game_UI", "NightGameScene MP" }, SceneManager.loaded);
        PhotonHost.RemoteRPC(GameManager.Instance.photonView, "RPC_PlayerLoaded"); // the friend's client has loaded the map
        Host.Run(0.04f);
        Assert.Equal(MissionNames.Meeting_RIV, MissionsManager.Instance.currentMission);
        // Exactly one controller is the local player and it is the Dog; two controllers exist in
        // total, one per player.
        Assert.Equal(new[] { PlayerType.Dog }, Object.FindObjectsOfType<PlayerController>().Where(p => p.isPlayer).Select(p => p.playerType));
        Assert.Equal(2, Object.FindObjectsOfType<PlayerController>().Length);
    }

    [Fact]
    public void StartNeedsBothRolesAndTheMaster()
    {
        InOwnRoom();
        // Only Dog is assigned here, so this start is expected to do nothing.
        Click.OnClick_SetPlayerRole_Dog();
        Host.Step();
        Click.OnClick_StartGame();
        Host.Run(0.1f);
        Click.OnClick_LeaveRoom();
        Host.Run(0.1f);
        // The second half joins someone else's room with Human already taken by Friend. Local Dog
        // then fills both roles, but this client is not the master, so start must again do
        // nothing.
        ListRoom(human: "Friend");
        Host.Run(0.1f);
        JoinTyped(Lobby);
        FriendEnters();
        Click.OnClick_SetPlayerRole_Dog();
        Host.Step();
        Assert.Equal("Player", Props["Dog"]);
        Click.OnClick_StartGame();
        Host.Run(0.1f);
        // Across both attempts no scene besides the menu was ever loaded.
        Assert.Equal(new[] { "MainMenuScene" }, SceneManager.loaded);
    }

    [Fact]
    public void SettingsFirstStartSavesDefaultsAndEachControlAppliesAndSaves()
    {
        Load("MainMenuScene");
        var s = Object.FindObjectOfType<GameSettingsManager>();
        // On first start the manager writes the defaults to the settings file: resolution index 1,
        // master 1, music and effects 0.5, sensitivity 50, motion blur on.
        var saved = (Settings)FileLoader.LoadFile("settings");
        Assert.Equal((1, 1f, 0.5f, 0.5f, 50f, true), (saved.resolution, saved.master, saved.music, saved.effects, saved.mouseSensitivity, saved.motionBlur));
        Assert.Equal(new[] { "1280x720 60Hz", "1920x1080 60Hz" }, s.resolutionDropdown.options.Select(o => o.text));
        Assert.True(GameSettingsManager.isMotionBlur);

        s.resolutionDropdown.value = 0;
        s.fullscreenToogle.isOn = true;
        s.qualityDropdown.value = 2;
        s.motionBlurToogle.isOn = false;
        // Each control is applied and saved as soon as it changes. Mixer levels are 80·v − 80 dB:
        // 0.5 → −40, 0 → −80, 0.25 → −60. The fallback 1 can never match a valid level.
        s.masterSlider.value = 0.5f;
        s.musicSlider.value = 0;
        s.effectsSlider.value = 0.25f;
        s.mouseSensSlider.value = 30;
        // Resolution index 0 is 1280 wide, the fullscreen toggle selects FullScreenWindow, and
        // quality 2 is applied directly.
        Assert.Equal((1280, FullScreenMode.FullScreenWindow, 2), (Screen.currentResolution.width, Screen.fullScreenMode, QualitySettings.GetQualityLevel()));
        Assert.Equal(new[] { -40f, -80f, -60f }, new[] { "Master", "Music", "Effects" }.Select(n => s.mixer.GetFloat(n, out float db) ? db : 1));
        Assert.Equal((30f, false), (GameSettingsManager.mouseSensitivity, GameSettingsManager.isMotionBlur));
        saved = (Settings)FileLoader.LoadFile("settings");
        Assert.Equal((0, true, 2, false, 0.5f, 0f, 0.25f, 30f),
            (saved.resolution, saved.fullscreen, saved.quality, saved.motionBlur, saved.master, saved.music, saved.effects, saved.mouseSensitivity));
    }

    [Fact]
    public void SettingsAreLoadedFromTheFileRatherThanTheDefaults()
    {
        FileLoader.SaveFile("settings", new Settings { resolution = 0, fullscreen = true, quality = 1, motionBlur = true, master = 0.25f, music = 1, effects = 0.75f, mouseSensitivity = 20 });
        // isMotionBlur is cleared first, so reading true after the load proves the file value was
        // applied.
        GameSettingsManager.isMotionBlur = false;
        Load("MainMenuScene");
        var s = Object.FindObjectOfType<GameSettingsManager>();
        Assert.Equal((0, 1280, FullScreenMode.FullScreenWindow, 1), (s.resolutionDropdown.value, Screen.currentResolution.width, Screen.fullScreenMode, QualitySettings.GetQualityLevel()));
        // Same dB rule as above: 0.25 → −60, 1 → 0, 0.75 → −20.
        Assert.Equal(new[] { -60f, 0f, -20f }, new[] { "Master", "Music", "Effects" }.Select(n => s.mixer.GetFloat(n, out float db) ? db : 1));
        Assert.Equal((20f, true), (GameSettingsManager.mouseSensitivity, GameSettingsManager.isMotionBlur));
        Assert.Equal(20f, ((Settings)FileLoader.LoadFile("settings")).mouseSensitivity);
        // Saved values that the new controls already show: motion blur off, muted, sensitivity 0.
        FileLoader.SaveFile("settings", new Settings());
        Load("MainMenuScene");
        s = Object.FindObjectOfType<GameSettingsManager>();
        Assert.Equal((0f, false, -80f), (GameSettingsManager.mouseSensitivity, GameSettingsManager.isMotionBlur, s.mixer.GetFloat("Master", out float db) ? db : 1));
    }

    [Fact]
    public void MissionMenuPicksConfigsAcceptsAndReturns()
    {
        // The audio objects are built before the mission menu loads.
        Host.Build(Scenes.Audio);
        Load("MissionMenuScene");
        // Each of the two mission objects is one of two choices, and the house is 0.
        Assert.Contains(MissionData.humanObjectName, new[] { "Sofa", "Wardrobe" });
        Assert.Contains(MissionData.dogObjectName, new[] { "Kennel", "Bowl" });
        Assert.Equal(0, MissionData.houseID);
        Object.FindObjectOfType<MissionMenuManager>().OnClick_ReturnToMenu();
        Host.Run(0.1f);
        Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        Load("MissionMenuScene");
        Object.FindObjectOfType<MissionMenuManager>().OnClick_AcceptMission();
        Host.Run(0.1f);
        // Accepting goes through LoadingScene and Game_UI into the single-player NightGameScene.
        Assert.Equal(new[] { "LoadingScene", "Game_UI", "NightGameScene" }, SceneManager.loaded.TakeLast(3));
    }
}
