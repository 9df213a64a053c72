// The host's part: the objects that the engine's scene files would make, built in code (no scene files exist).
using System.Linq;
using System.Reflection;
using GameS;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each scene name to the code that builds it. The NightGame and OnlineMap entries are
    /// lambdas that supply arguments: the single game uses the default Dog role, and the two MP
    /// maps pass night as true or false.
    /// </summary>
    public static void Register()
    {
        Host.Scenes["MainMenuScene"] = MainMenu;
        // The loading scene is a SceneLoader whose progress text is a separate root Text.
        Host.Scenes["LoadingScene"] = () => Add<SceneLoader>("SceneLoader").progressText = Add<Text>("Progress");
        Host.Scenes["MissionMenuScene"] = MissionMenu;
        Host.Scenes["Game_UI"] = GameUI;
        Host.Scenes["NightGameScene"] = () => NightGame();
        Host.Scenes["NightGameScene MP"] = () => OnlineMap(true);
        Host.Scenes["VacationGameScene MP"] = () => OnlineMap(false);
    }

    /// <summary>
    /// SetParent with false keeps the local values, so a new object sits at its parent's origin, or
    /// at the scene root when the parent is null. An inactive object's components don't run Awake
    /// until it is activated.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// One active object carrying a single new component of type T.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    // Sets a field the inspector would set, private [SerializeField] ones too.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Options are appended in the order given, so "RU", "EU", "US" become indices 0, 1 and 2. No
    /// strings means an empty dropdown.
    /// </summary>
    public static Dropdown Options(string name, Transform parent, params string[] options)
    {
        var dropdown = Add<Dropdown>(name, parent);
        dropdown.captionText = Add<Text>("Caption", dropdown.transform);
        dropdown.AddOptions(options.ToList());
        return dropdown;
    }

    /// <summary>
    /// Builds the AudioManager with music, UI and sound sources as children, and fills every public
    /// field of AudioList with a clip named after that field.
    /// </summary>
    public static void Audio()
    {
        var audio = Add<AudioManager>("AudioManager");
        audio.musicSource = Add<AudioSource>("Music", audio.transform);
        audio.uiSource = Add<AudioSource>("UI", audio.transform);
        audio.soundSource = Add<AudioSource>("Sound", audio.transform);
        audio.musicSource.volume = 0.8f;
        AudioList list = default;
        // AudioList is boxed once so that each FieldInfo.SetValue writes into the same box.
        // Passing the struct variable directly would box a fresh copy on every call and lose each
        // write.
        object boxed = list;
        foreach (FieldInfo f in typeof(AudioList).GetFields()) f.SetValue(boxed, new AudioClip(f.Name));
        audio.audioList = (AudioList)boxed;
    }

    /// <summary>
    /// Builds the main menu: audio, platform and analytics managers, a canvas, the network manager
    /// with its PhotonView, and the menu's data. The room screen and lobby entry template are built
    /// first because the data refers to them.
    /// </summary>
    public static void MainMenu()
    {
        Audio();
        Add<SteamManager>("SteamManager");
        Add<AnalyticsManager>("AnalyticsManager");
        Transform canvas = Obj("Canvas").transform;
        var menu = Add<MainMenuManager>("MainMenuManager");
        var net = Obj("MainMenuNetworkManager");
        net.AddComponent<PhotonView>();
        net.AddComponent<MainMenuNetworkManager>();

        GameObject room = Obj("RoomScreen", canvas, false);
        // The lobby entry is an active root object that serves as the template held in
        // lobbyPrefab.
        var lobby = Obj("LobbyPrefab");
        var entry = lobby.AddComponent<LobbyPrefab>();
        // The entry's avatar, name and count fields are written by reflection with Set, so these
        // strings must match LobbyPrefab's field names.
        Set(entry, "lobbyAvatar", Add<Image>("Avatar", lobby.transform));
        Set(entry, "lobbyName", Add<Text>("Name", lobby.transform));
        Set(entry, "lobbyCount", Add<Text>("Count", lobby.transform));

        menu.data = new MainMenuManagerData
        {
            settingsWindowAnimator = Add<Animator>("SettingsWindow", canvas),
            lobbyListAnimator = Add<Animator>("LobbyList", canvas),
            connectingToServersScreen = Obj("ConnectingToServersScreen", canvas),
            connectingScreen = Obj("ConnectingScreen", canvas, false),
            regionSelectScreen = Obj("RegionSelectScreen", canvas),
            regionDropdown = Options("RegionDropdown", canvas, "RU", "EU", "US"),
            multiplayerBtns = new[] { "CreateRoomVsPlayer", "CreateRoomVsAI", "LobbyList", "ConnectToRoom" }
                .Select(n => (Selectable)Add<Selectable>(n, canvas)).ToArray(),
            reConnectBtn = Obj("ReConnectBtn", canvas, false),
            connectRoomField = Add<InputField>("ConnectRoomField", canvas),
            lobbyListParent = Obj("LobbyListContent", canvas).transform,
            lobbyPrefab = lobby,
            roomScreen = room,
            roomPlayers = new[] { 0, 1 }.Select(i => RoomPlayer(i, room.transform)).ToArray(),
            roomStartGameBtn = Obj("StartGameBtn", room.transform, false),
            mapDropdown = Options("MapDropdown", room.transform, "Home", "Vacation"),
            dogRoleText = Add<Text>("DogRoleText", room.transform),
            humanRoleText = Add<Text>("HumanRoleText", room.transform),
        };
        // Every multiplayer button starts non-interactable.
        foreach (Selectable button in menu.data.multiplayerBtns) button.interactable = false;
        // The dropdowns' new index is dropped; the handlers take no argument.
        menu.data.regionDropdown.onValueChanged.AddListener(_ => menu.OnRegion_Change());
        menu.data.mapDropdown.onValueChanged.AddListener(_ => menu.OnMap_Change());
        // The settings controls are built under the settings window's object.
        Settings(menu.data.settingsWindowAnimator.transform);
    }

    /// <summary>
    /// An inactive slot with Name and Avatar children.
    /// </summary>
    static GameObject RoomPlayer(int index, Transform parent)
    {
        GameObject slot = Obj("RoomPlayer" + index, parent, false);
        Add<Text>("Name", slot.transform);
        Add<Image>("Avatar", slot.transform);
        return slot;
    }

    /// <summary>
    /// Each control calls a settings method that takes no argument. The resolution dropdown and the
    /// fullscreen toggle both call SetResolution.
    /// </summary>
    public static GameSettingsManager Settings(Transform parent)
    {
        var settings = Add<GameSettingsManager>("Settings", parent);
        Transform t = settings.transform;
        // The resolution dropdown is given no options here.
        settings.resolutionDropdown = Options("Resolution", t);
        settings.fullscreenToogle = Add<Toggle>("Fullscreen", t);
        settings.qualityDropdown = Options("Quality", t, "Low", "Medium", "High");
        settings.motionBlurToogle = Add<Toggle>("MotionBlur", t);
        settings.mixer = new AudioMixer();
        settings.masterSlider = Add<Slider>("Master", t);
        settings.musicSlider = Add<Slider>("Music", t);
        settings.effectsSlider = Add<Slider>("Effects", t);
        settings.mouseSensSlider = Add<Slider>("MouseSensitivity", t);
        // The mouse sensitivity slider runs up to 100.
        settings.mouseSensSlider.maxValue = 100;
        settings.resolutionDropdown.onValueChanged.AddListener(_ => settings.SetResolution());
        settings.fullscreenToogle.onValueChanged.AddListener(_ => settings.SetResolution());
        settings.qualityDropdown.onValueChanged.AddListener(_ => settings.SetQuality());
        settings.motionBlurToogle.onValueChanged.AddListener(_ => settings.SetMotionBlur());
        settings.masterSlider.onValueChanged.AddListener(_ => settings.SetMasterVolume());
        settings.musicSlider.onValueChanged.AddListener(_ => settings.SetMusicVolume());
        settings.effectsSlider.onValueChanged.AddListener(_ => settings.SetEffectsVolume());
        settings.mouseSensSlider.onValueChanged.AddListener(_ => settings.SetMouseSensitivity());
        return settings;
    }

    /// <summary>
    /// Gives the mission menu an object base with two human and two dog configs.
    /// </summary>
    public static void MissionMenu()
    {
        var menu = Add<MissionMenuManager>("MissionMenuManager");
        var objects = ScriptableObject.CreateInstance<ObjectsBase>();
        objects.humanConfigs = new[] { "Sofa", "Wardrobe" }.Select(Config).ToArray();
        objects.dogConfigs = new[] { "Kennel", "Bowl" }.Select(Config).ToArray();
        menu.data.objectsBase = objects;
    }

    static ObjectConfig Config(string name)
    {
        var config = ScriptableObject.CreateInstance<ObjectConfig>();
        // The object's own name and its Name field get the same string.
        config.name = config.Name = name;
        return config;
    }

    /// <summary>
    /// Builds the game UI under a root [Game_UI] object carrying DontDestroyOnLoad. The role and
    /// mission screens sit under GameScreen, which starts hidden, while the waiting, pause,
    /// settings and end screens hang straight off the root.
    /// </summary>
    public static void GameUI()
    {
        GameObject root = Obj("[Game_UI]");
        root.AddComponent<DontDestroyOnLoad>();
        Transform t = root.transform;
        Add<LocalizationManager>("LocalizationManager", t);
        var notes = Add<NotesManager>("Notes", t);
        notes.gameObject.AddComponent<Animator>();
        notes.notesParent = Obj("NotesParent", notes.transform).transform;
        foreach (string note in new[] { "Selfie_in_burial", "Find_a_book_SIN", "Find_something_strange_SIN" })
            Obj(note, notes.notesParent, false);

        var ui = Add<GameUIManager>("GameUIManager", t);
        GameObject game = Obj("GameScreen", t, false);
        Transform g = game.transform;
        // The end title carries both a LocalizationComponent and a Text.
        var title = Add<LocalizationComponent>("GameEndTitle", t);
        title.gameObject.AddComponent<Text>();
        ui.data = new GameUIManagerData
        {
            gameScreen = game,
            humanScreen = Obj("HumanScreen", g, false),
            dogScreen = Obj("DogScreen", g, false),
            waitingForPlayersScreen = Obj("WaitingForPlayersScreen", t, false),
            pauseScreen = Obj("PauseScreen", t, false),
            settingsScreen = Obj("SettingsScreen", t, false),
            gameEndScreen = Obj("GameEndScreen", t, false),
            gameEndTitle = title,
            gameEndScreenDamageText = Add<Text>("DamageText", t),
            gameEndScreenDogKicksText = Add<Text>("DogKicksText", t),
            gameEndScreenHumanFallsText = Add<Text>("HumanFallsText", t),
            guestMissionBar = Obj("GuestMissionBar", g),
            HPIndicator = Add<Image>("HP", g),
            powerIndicatorObject = Obj("PowerIndicator", g, false),
            powerIndicator = Add<Image>("Power", g),
            missionsField = Obj("MissionsField", g),
            missionFieldComletePos = new Vector3(0, -200, 0),
            missionText = Add<Text>("MissionText", g),
            guestMissionScreen = Obj("GuestMissionScreen", g, false),
            findProofsMissionScreen = Obj("FindProofsMissionScreen", g, false),
            escapeMissionScreen = Obj("EscapeMissionScreen", g, false),
            houseDamageIndicator = Add<Image>("HouseDamage", g),
            houseDamageIndicatorText = Add<Text>("HouseDamageText", g),
            guestMetersText = Add<Text>("GuestMeters", g),
            findProofsTimerText = Add<Text>("FindProofsTimer", g),
            escapeTimerText = Add<Text>("EscapeTimer", g),
            missionNotification = Obj("MissionNotification", g, false),
            dogPosInfoText = Add<Text>("DogPosInfo", g),
            dogStandAlertAnimator = Add<Animator>("DogStandAlert", g),
            spittleReloadingIndicatorObject = Obj("SpittleReloading", g, false),
            spittleReloadingIndicator = Add<Image>("SpittleReloadingFill", g),
            poopIndicator = Add<Image>("Poop", g),
            kickReloadingIndicatorObject = Obj("KickReloading", g, false),
            kickReloadingIndicator = Add<Image>("KickReloadingFill", g),
            spittleSplash = Add<Image>("SpittleSplash", t),
        };
        // The missions field starts at local y 100, and its complete position is set to y −200.
        ui.data.missionsField.transform.localPosition = new Vector3(0, 100, 0);
        // The spittle splash image starts hidden.
        ui.data.spittleSplash.gameObject.SetActive(false);
    }

    // A house of two areas, each with a human and a dog waypoint, as LevelManager sets it up; its trigger is the
    // damage zone, on the layer that rays ignore.
    public static House House(Transform parent)
    {
        // The house starts inactive. OnlineMap turns it on for the night map, and NightGame hands
        // it to LevelManager still inactive.
        var house = Add<House>("House", parent);
        house.gameObject.SetActive(false);
        house.gameObject.layer = Players.IgnoreRaycastLayer;
        var zone = house.gameObject.AddComponent<BoxCollider>();
        (zone.isTrigger, zone.center, zone.size) = (true, new Vector3(2, 1.5f, 0), new Vector3(12, 3, 12));
        house.data.areasManager = Add<AreasManager>("Areas", house.transform);
        // For i = 0 and 1, the human waypoints are (0,0,2) and (4,0,2), and the dog waypoints are
        // (0,0,−2) and (4,0,−2).
        for (int i = 0; i < 2; i++)
        {
            var area = Add<Area>("Area" + i, house.data.areasManager.transform);
            area.data.areaID = i;
            area.data.humanWayPoint = WayPoint("HumanWayPoint" + i, area.transform, new Vector3(i * 4, 0, 2));
            area.data.dogWayPoint = WayPoint("DogWayPoint" + i, area.transform, new Vector3(i * 4, 0, -2));
        }
        return house;
    }

    // The ground under the house and the players, its top at y = 0.
    static void Floor()
    {
        var floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(60, 0.5f, 60);
        // The box is 0.5 thick and centred at −0.25, so its top is −0.25 + 0.25 = 0.
        floor.transform.position = new Vector3(0, -0.25f, 0);
    }

    static AreaWayPoint WayPoint(string name, Transform parent, Vector3 position)
    {
        var point = Add<AreaWayPoint>(name, parent);
        // The world position is set, not the local one, so waypoints land at these coordinates
        // whatever the area's position.
        point.transform.position = position;
        var spot = point.gameObject.AddComponent<AI_AnimatorInteractive>();
        spot.animationBool = "isSitting";
        // Every waypoint is a sitting spot that sets the "isSitting" bool, with moveToPos turned
        // off.
        spot.moveToPos = false;
        return point;
    }

    // The single game: the player that the level spawns (the dog, whose screen the offline HUD shows) at (0,0,20),
    // a human AI at (0,0,10) and a dog AI at (0,0,-10) patrolling the house.
    public static GameObject NightGame(PlayerType role = PlayerType.Dog)
    {
        var level = Add<LevelManager>("LevelManager");
        level.data.houses = new[] { House(level.transform) };
        Floor();
        // The player is made before the AIs, because each AI looks up the player's Camera child.
        GameObject player = Players.Make(role, new Vector3(0, 0, 20));
        // The player is kept inactive, so its components don't run until it is switched on.
        player.SetActive(false);
        level.data.Players = new[] { player };
        var missions = Add<MissionsManager>("MissionsManager");
        // The missions manager gets an empty list of mission configs.
        missions.missionConfigs = new MissionConfig[0];
        // The single-game manager is handed the same player object that the level lists.
        Add<GameSingleManager>("GameManager").player = player;
        Players.AI<HumanAI>(AI_ObjectType.Human, player, new Vector3(0, 0, 10));
        Players.AI<DogAI>(AI_ObjectType.Dog, player, new Vector3(0, 0, -10));
        return player;
    }

    // An online map: the match's manager, proofs and helicopter, the house on the night map, and a copy of each
    // role's player at (0,0,0) and (0,0,3), whose views no client owns until it takes its own.
    public static void OnlineMap(bool night)
    {
        Add<MissionsManager>("MissionsManager");
        var gm = Add<GameNetworkManager>("GameManager");
        gm.gameObject.AddComponent<PhotonView>();
        (gm.proofs, gm.helicopter) = (new[] { Obj("Proof", null, false) }, Obj("Helicopter", null, false));
        if (night) House(null).gameObject.SetActive(true);
        Floor();
        foreach (PlayerType role in new[] { PlayerType.Human, PlayerType.Dog })
            Players.Make(role, new Vector3(0, 0, 3 * (int)role)).GetComponent<PhotonView>().IsMine = false;
    }
}
