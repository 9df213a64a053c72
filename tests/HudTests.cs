/*
 * Runs the game's HUD, audio, localization and small gameplay components inside the imitation
 * engine and checks what a player would see or hear. Each test builds its objects with Host.Build
 * and the Scenes helpers, advances frames with Host.Step or Host.Run, and then inspects
 * GameUIManager's data, audio sources and transforms. Game() gives an offline game with audio and
 * game UI, Match() gives an online two-player room through LoadMatch, and Press() holds a key down
 * for exactly one step. xUnit creates a new instance for each test, so the fields StepOn uses
 * start empty in every test, and the GameTest constructor resets engine and game statics first.
 */
using System.Linq;
using GameS;
using Photon.Pun;
using Steamworks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
    /// <summary>
    /// Looks up GameUIManager.Instance on every access instead of caching it, so after a scene
    /// change it reads whichever manager is current; it needs a live instance, such as the one
    /// Game() or Match() creates.
    /// </summary>
    static GameUIManagerData Ui => GameUIManager.Instance.data;

    static GameManager Running()
    {
        GameManager gm = null;
        Host.Build(() => gm = Scenes.Add<GameManager>("GameManager"));
        // gm is assigned inside the build callback, so this line relies on that callback having
        // run by the time Host.Build returns.
        gm.isGame = true;
        return gm;
    }

    // Game_UI with the audio manager and a running offline game.
    static GameManager Game()
    {
        // The single Host.Step below lets all the new objects run one frame before a test reads
        // their state.
        Host.Build(() => { Scenes.Audio(); Scenes.GameUI(); });
        GameManager gm = Running();
        Host.Step();
        return gm;
    }

    // A two-player room made as "Me" holding the human role, whose map this client has loaded.
    static GameNetworkManager Match()
    {
        // The local role is preset to Dog while the room lists "Me" under Human; the online test
        // then expects the human screen, so the screen shown follows the room entry and not this
        // preset.
        GameNetworkManager.playerRole = PlayerType.Dog;
        return LoadMatch("Me", "Me", "Other");
    }

    /// <summary>
    /// The key is down for exactly one step and up again afterwards, so two Press calls in a row
    /// count as two separate presses; holding a key across frames needs Input.SetKey with Host.Run,
    /// as the Tab check does.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Step();
        Input.SetKey(key, false);
    }

    [Fact]
    public void OnlineMatchWaitsForPlayersShowsRoleScreenEndsAndExitsToMenu()
    {
        GameSettingsManager.currentGameLanguage = GameLanguage.Eng;
        GameNetworkManager gm = Match();
        // With only this client in the room the match waits: the waiting screen is up and isGame
        // stays false.
        Assert.True(Ui.waitingForPlayersScreen.activeSelf);
        Assert.False(gm.isGame);

        PhotonHost.AddRemotePlayer("Other");
        Host.Run(0.04f);
        // A player who has joined but not yet loaded the map is not enough; the wait ends only
        // once that client's RPC_PlayerLoaded arrives.
        Assert.True(Ui.waitingForPlayersScreen.activeSelf);
        PhotonHost.RemoteRPC(gm.photonView, "RPC_PlayerLoaded"); // the other client has loaded the map
        Host.Run(0.04f);
        Assert.False(Ui.waitingForPlayersScreen.activeSelf);
        Assert.True(gm.isGame);
        Assert.True(Ui.humanScreen.activeSelf);
        Assert.False(Ui.dogScreen.activeSelf);

        // Stats are set before the other player leaves, so the end screen can be checked to show
        // them as the strings "42", "3" and "1" in damage, kicks and falls order.
        Meeting_RIV_Mission.houseDamage = 42;
        gm.gameStats.dogKicks = 3;
        gm.gameStats.humanFalls = 1;
        Escape_RIV_Mission.AcceptMission(false);
        // The remote player leaving ends the running match by itself: isGame turns false and the
        // end screen shows the player-left title.
        PhotonHost.RemoveRemotePlayer("Other");
        Host.Run(0.04f);
        Assert.False(gm.isGame);
        Assert.False(Ui.gameScreen.activeSelf);
        Assert.True(Ui.gameEndScreen.activeSelf);
        Assert.Equal("A player left the game", Ui.gameEndTitle.GetComponent<Text>().text);
        Assert.Equal(new[] { "42", "3", "1" }, new[] { Ui.gameEndScreenDamageText, Ui.gameEndScreenDogKicksText, Ui.gameEndScreenHumanFallsText }.Select(t => t.text));
        Assert.True(Cursor.visible);
        // After 121 more seconds the end screen still shows the same title, so nothing driven by
        // time replaces it while the player stays there.
        Host.Run(121);
        Assert.Equal("A player left the game", Ui.gameEndTitle.GetComponent<Text>().text);

        // Exit leaves the Photon room and clears IsPhoton, then goes through LoadingScene to
        // MainMenuScene, so those are the two newest loaded scenes, in that order.
        GameUIManager.Instance.OnClick_Exit();
        Host.Run(0.1f);
        Assert.False(PhotonNetwork.InRoom);
        Assert.False(GameS.Scene.IsPhoton);
        Assert.Equal(new[] { "LoadingScene", "MainMenuScene" }, SceneManager.loaded.TakeLast(2));
        // Unity's bool conversion is false for a destroyed object as well as for null, so this
        // passes once the game UI is gone.
        Assert.False(GameUIManager.Instance);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.All(MainMenuManager.Instance.data.multiplayerBtns, b => Assert.True(b.interactable));
    }

    [Fact]
    public void EscTogglesPauseWithCursorAndTabSlidesMissionPanel()
    {
        GameManager gm = Game();
        // Settings are opened first so the checks below show that pausing with Esc brings up the
        // pause screen with settings closed.
        GameUIManager.Instance.OnClick_PauseMenuSettings();
        Press(KeyCode.Escape);
        Assert.True(gm.isPause);
        Assert.True(Ui.pauseScreen.activeSelf);
        Assert.False(Ui.settingsScreen.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal("uiClickClip", AudioManager.Instance.uiSource.lastOneShot.name);
        Press(KeyCode.Escape);
        Assert.False(gm.isPause);
        Assert.False(Ui.pauseScreen.activeSelf);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Ui.missionNotification.SetActive(true);
        // Tab is held through a whole second of frames rather than pressed, and the panel's y is
        // checked against ranges because it slides there over time; after release it moves back up
        // into 50 to 100.
        Input.SetKey(KeyCode.Tab, true);
        Host.Run(1f);
        Assert.False(Ui.missionNotification.activeSelf);
        Assert.InRange(Ui.missionsField.transform.localPosition.y, -200f, -150f);
        Input.SetKey(KeyCode.Tab, false);
        Host.Run(1f);
        Assert.InRange(Ui.missionsField.transform.localPosition.y, 50f, 100f);
    }

    [Fact]
    public void OfflineInitUIShowsDogScreenWhateverTheRole()
    {
        Game();
        // GameTest reset IsPhoton to false, so this runs offline, and the dog screen is shown even
        // though Human is passed.
        GameUIManager.Instance.InitUI(PlayerType.Human);
        Assert.True(Ui.gameScreen.activeSelf);
        Assert.True(Ui.dogScreen.activeSelf);
        Assert.False(Ui.humanScreen.activeSelf);
    }

    [Fact]
    public void EndScreenTitleFollowsTheCondition()
    {
        GameSettingsManager.currentGameLanguage = GameLanguage.Eng;
        GameNetworkManager gm = Match();
        // The Text is fetched once, so every EndGame call below must update this same component.
        Text title = Ui.gameEndTitle.GetComponent<Text>();
        // SingleGame_End opens the end screen with an empty title; the loop then checks that each
        // later condition overwrites it with its own English text.
        gm.EndGame(GameEndCondition.SingleGame_End);
        Assert.True(Ui.gameEndScreen.activeSelf);
        Assert.Equal("", title.text);
        foreach (var (condition, text) in new[] { (GameEndCondition.Human_Win, "The human wins"), (GameEndCondition.Dog_Win, "The dog wins"), (GameEndCondition.Player_Leave, "A player left the game") })
        {
            gm.EndGame(condition);
            Assert.Equal(text, title.text);
        }
    }

    [Fact]
    public void IndicatorsTakeFillFrom0To100AndFrom0To1()
    {
        Game();
        GameUIManager ui = GameUIManager.Instance;
        PlayerStats stats = null;
        Host.Build(() => (stats = Scenes.Add<PlayerStats>("Player")).gameObject.AddComponent<ControllerDamage>());
        // Health runs from 0 to 100 and the fill is health / 100: 100 − 30 = 70 gives 0.7.
        stats.Damage(30);
        Assert.Equal(0.7f, Ui.HPIndicator.fillAmount, 3);
        Press(KeyCode.Q); // a hit of 5 to 14
        // From 70, a hit of 5 to 14 leaves 56 to 65, and the fill must equal the new health
        // divided by 100 exactly.
        Assert.True(stats.health is >= 56 and <= 65 && Ui.HPIndicator.fillAmount == stats.health / 100f);
        // Poop and house damage also come on the 0 to 100 scale: 40 becomes 0.4, and houseDamage,
        // read from the static field rather than passed, turns 42 into 0.42 and the text "42%".
        ui.OnPoopIndicator_Update(40);
        Assert.Equal(0.4f, Ui.poopIndicator.fillAmount, 3);
        Meeting_RIV_Mission.houseDamage = 42;
        ui.OnHouseDamage_Update();
        Assert.Equal(0.42f, Ui.houseDamageIndicator.fillAmount, 3);
        Assert.Equal("42%", Ui.houseDamageIndicatorText.text);

        // These three take a 0 to 1 value as it is, and each update shows its indicator object;
        // the Complete calls then hide all three.
        ui.OnPowerIndicator_Update(0.5f);
        ui.OnSpittleReloadingIndicator_Update(0.25f);
        ui.OnKickReloadingIndicator_Update(0.75f);
        Assert.Equal(new[] { 0.5f, 0.25f, 0.75f }, new[] { Ui.powerIndicator, Ui.spittleReloadingIndicator, Ui.kickReloadingIndicator }.Select(i => i.fillAmount));
        var shown = new[] { Ui.powerIndicatorObject, Ui.spittleReloadingIndicatorObject, Ui.kickReloadingIndicatorObject };
        Assert.All(shown, o => Assert.True(o.activeSelf));
        ui.OnPowerIndicator_Complete();
        ui.OnSpittleReloadingIndicator_Complete();
        ui.OnKickReloadingIndicator_Complete();
        Assert.All(shown, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void SpittleOnTheHumansHeadSplashesAndFades()
    {
        Game();
        BoxCollider head = null;
        Spittle spittle = null;
        Host.Build(() =>
        {
            head = Scenes.Add<BoxCollider>("Head");
            head.gameObject.AddComponent<RagdollComponent>().isHead = true;
            spittle = Scenes.Add<Spittle>("Spittle");
        });
        // The collision is delivered by SendMessage rather than by physics, with a Collision that
        // carries no contact points.
        spittle.SendMessage("OnCollisionEnter", new Collision(head));
        Assert.Contains("spittle_human_ach", SteamHost.Achievements);
        // The splash starts fully opaque, is near half after one second and fully transparent by
        // 2.1 seconds.
        Assert.True(Ui.spittleSplash.gameObject.activeSelf);
        Assert.Equal(1f, Ui.spittleSplash.color.a);
        Host.Run(1f);
        Assert.InRange(Ui.spittleSplash.color.a, 0.4f, 0.6f);
        Host.Run(1.1f);
        Assert.Equal(0f, Ui.spittleSplash.color.a);
    }

    [Fact]
    public void NoteShowsByNameAndPausesThenHideOrEscClosesIt()
    {
        GameManager gm = Game();
        NotesManager notes = NotesManager.Instance;
        Animator animator = notes.GetComponent<Animator>();
        // Only the child matching the note name turns active; among the first three children it is
        // the second.
        notes.ShowNote("Find_a_book_SIN");
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => notes.notesParent.GetChild(i).gameObject.activeSelf));
        // Showing a note pauses the game and shows the cursor; hiding it unpauses and locks the
        // cursor again.
        Assert.True(gm.isPause);
        Assert.True(Cursor.visible);
        Assert.Equal("GameUI_NoteShow", animator.GetState());
        notes.HideNote();
        Assert.False(gm.isPause);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal("GameUI_NoteHide", animator.GetState());

        notes.ShowNote("Selfie_in_burial");
        // With a note open, Esc closes it, as the animator's switch to the hide state shows.
        Press(KeyCode.Escape);
        Assert.Equal("GameUI_NoteHide", animator.GetState());
    }

    [Fact]
    public void LocalizationComponentShowsItsKeysText()
    {
        // The language is switched before Game() and stays English for the component's lookup.
        GameSettingsManager.currentGameLanguage = GameLanguage.Eng;
        Text label = null;
        Game();
        Host.Build(() =>
        {
            var c = Scenes.Add<LocalizationComponent>("Label");
            // The Text is added before the key is set; one Host.Step afterwards is enough for the
            // label to carry the English string.
            label = c.gameObject.AddComponent<Text>();
            c.key = "game_UI_stand_text";
        });
        Host.Step();
        Assert.Equal("C — stand up", label.text);
    }

    [Fact]
    public void KeyGivesRuOrEngTextAndUnknownKeyEmpty()
    {
        // GameTest's constructor leaves the language Russian, so this first lookup is Russian;
        // changing currentGameLanguage takes effect on the very next lookup, and an unknown key
        // gives an empty string rather than the key.
        Game();
        Assert.Equal("Сбежать", LocalizationManager.Instance.GetTextByKey("Escape_RIV"));
        GameSettingsManager.currentGameLanguage = GameLanguage.Eng;
        Assert.Equal("Escape", LocalizationManager.Instance.GetTextByKey("Escape_RIV"));
        Assert.Equal("", LocalizationManager.Instance.GetTextByKey("No_such_key"));
    }

    /// <summary>
    /// Kept on the instance so repeated StepOn calls within one test reuse a single scene; since
    /// xUnit makes a fresh instance per test, nothing carries over into other tests.
    /// </summary>
    GameObject ground, cam;
    StepsAudio steps;

    // A player standing on a tagged floor, its camera's animation firing the step event.
    string StepOn(string tag)
    {
        // Unity's bool conversion is false for null or a destroyed object, so the scene is built
        // on the first call of a test only.
        if (!steps)
            Host.Build(() =>
            {
                ground = Scenes.Add<BoxCollider>("Floor").gameObject;
                // A unit box centred at y = −0.5 spans −1 to 0, so its top face is at y = 0, one
                // unit under the player standing at y = 1.
                ground.transform.position = new Vector3(0, -0.5f, 0);
                steps = Scenes.Add<StepsAudio>("Player");
                steps.transform.position = Vector3.up;
                steps.stepsSource = steps.gameObject.AddComponent<AudioSource>();
                // One clip per surface, so the returned clip name tells which list was used.
                steps.grassClips = new[] { new AudioClip("grass") };
                steps.rockClips = new[] { new AudioClip("rock") };
                steps.floorClips = new[] { new AudioClip("floor") };
                cam = Scenes.Obj("Camera", steps.transform);
                cam.AddComponent<CameraStepsTrigger>().stepsAudio = steps;
            });
        ground.tag = tag;
        // Stopping first means isPlaying can only be true if this step started playback again, not
        // if an earlier call's clip is still going.
        steps.stepsSource.Stop();
        Host.Step();
        cam.SendMessage("OnStep");
        Assert.True(steps.stepsSource.isPlaying);
        return steps.stepsSource.clip.name;
    }

    [Fact]
    public void StepEventHitAndHearPlayAndAudioManagerDrivesItsSources()
    {
        Assert.Equal("grass", StepOn("Surface/Grass"));

        PlayerAudio player = null;
        AI_Audio ai = null;
        Host.Build(() =>
        {
            Scenes.Audio();
            player = Scenes.Add<PlayerAudio>("Player");
            player.hitSource = player.gameObject.AddComponent<AudioSource>();
            // There are two hit clips, so only membership is checked, not which one was picked.
            player.hitClips = new[] { new AudioClip("hit1"), new AudioClip("hit2") };
            ai = Scenes.Add<AI_Audio>("AI");
            ai.hearSource = ai.gameObject.AddComponent<AudioSource>();
        });
        player.PlayHit();
        Assert.Contains(player.hitSource.clip, player.hitClips);
        Assert.True(player.hitSource.isPlaying);
        ai.PlayHear();
        Assert.True(ai.hearSource.isPlaying);

        AudioManager audio = AudioManager.Instance;
        // Building the audio setup a second time must keep the first AudioManager: after a step
        // the instance is unchanged and only one exists.
        Host.Build(Scenes.Audio);
        Host.Step();
        Assert.Same(audio, AudioManager.Instance);
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
        AudioList clips = audio.audioList;
        audio.PlayMusic(clips.gameMusicClip);
        Assert.Same(clips.gameMusicClip, audio.musicSource.clip);
        Assert.True(audio.musicSource.isPlaying);
        audio.StopMusic();
        Assert.False(audio.musicSource.isPlaying);
        audio.PlayUI(clips.uiClickClip);
        audio.PlaySound(clips.throwItemClip);
        Assert.Same(clips.uiClickClip, audio.uiSource.lastOneShot);
        Assert.Same(clips.throwItemClip, audio.soundSource.lastOneShot);
        // Changing a source's volume leaves the recorded start volume of 0.8 as it was.
        audio.ChangeSourceVolume(audio.musicSource, 0.3f);
        Assert.Equal(0.3f, audio.musicSource.volume);
        Assert.Equal(0.8f, audio.musicSourceStartVolume);
    }

    [Fact]
    public void UnknownSurfaceFallsBackToOthers()
    {
        // Rock has its own clips, while a floor tagged Untagged gets the floor clips.
        Assert.Equal("rock", StepOn("Surface/Rock"));
        Assert.Equal("floor", StepOn("Untagged"));
    }

    [Fact]
    public void SmallPartsRunInAScene()
    {
        // Motion blur is turned off before the volume and its settings manager are built, so the
        // profile's MotionBlur entry ends up inactive.
        GameSettingsManager.isMotionBlur = false;
        SkyboxRotator sky = null;
        IconPreview icons = null;
        PostProcessVolume volume = null;
        HandsObjectsManager hands = null;
        GameObject plain = null;
        Host.Build(() =>
        {
            sky = Scenes.Add<SkyboxRotator>("Sky");
            sky.RotationPerSecond = 2;
            // DontDestroyOnLoad keeps this object, with its AnalyticsManager, across the scene
            // load below, while the Mover is destroyed by it.
            sky.gameObject.AddComponent<DontDestroyOnLoad>();
            sky.gameObject.AddComponent<AnalyticsManager>();
            icons = Scenes.Add<IconPreview>("Icons");
            // Two sprites give two child Images in the same order, named by index, so the second
            // one is icon1.
            icons.icons = new[] { new Sprite("a"), new Sprite("b") };
            volume = Scenes.Add<PostProcessVolume>("Volume");
            volume.profile.AddSettings<MotionBlur>();
            volume.gameObject.AddComponent<PostProcessingSettingsManager>();
            plain = Scenes.Add<NewBehaviourScript>("Mover").gameObject;
            hands = Scenes.Add<HandsObjectsManager>("Hands");
            // Both props start as inactive children named after PropType values, so each PropType
            // used below has a matching child.
            Scenes.Obj("Knife_Prop", hands.transform, false);
            Scenes.Obj("TrashBag_Prop", hands.transform, false);
        });
        Assert.Equal(new[] { "a", "b" }, Enumerable.Range(0, 2).Select(i => icons.transform.GetChild(i).GetComponent<Image>().sprite.name));
        Assert.Equal("icon1", icons.transform.GetChild(1).name);
        Assert.False(volume.profile.settings[0].active);

        Host.Step();
        Assert.True((new Vector3(0.02f, 0.02f, 0.02f) - plain.transform.position).magnitude < 1e-4f);
        Assert.Equal(0f, RenderSettings.skybox.GetFloat("_Rotation"));
        sky.ToggleSkyboxRotation();
        Host.Run(0.5f);
        // The expected value is Time.time × 2 with RotationPerSecond = 2, that is total game time
        // rather than time since the toggle.
        Assert.Equal(Time.time * 2, RenderSettings.skybox.GetFloat("_Rotation"), 4);

        hands.EnableObject(PropType.Knife_Prop);
        Assert.True(hands.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(hands.GetGameObject(PropType.TrashBag_Prop).activeSelf);
        hands.ClearHands();
        Assert.False(hands.GetGameObject(PropType.Knife_Prop).activeSelf);

        Load("MainMenuScene", 0.02f);
        Assert.True(sky);
        Assert.False(plain);
        // Loading MainMenuScene records exactly one analytics event, named after the scene.
        Assert.Equal(new[] { "MainMenuScene" }, Analytics.events);

        // FileLoader saves a GameStats under a name and reads it back with the same fields; a name
        // never saved reports as not existing.
        FileLoader.SaveFile("stats", new GameStats { damage = 5, dogKicks = 2 });
        Assert.True(FileLoader.IsFileExits("stats"));
        Assert.False(FileLoader.IsFileExits("missing"));
        var stats = (GameStats)FileLoader.LoadFile("stats");
        Assert.Equal((5, 2), (stats.damage, stats.dogKicks));
    }

    [Fact]
    public void BodyIKLooksAtTheTargetAndSendsItToTheOtherCopy()
    {
        Running();
        PlayerBodyIK own = null, other = null;
        // Each body has its chest one unit up and its camera two units up; IsMine marks which copy
        // is the local one.
        PlayerBodyIK Body(string name, bool mine)
        {
            var ik = Scenes.Add<PlayerBodyIK>(name);
            ik.gameObject.AddComponent<PhotonView>().IsMine = mine;
            ik.chest = Scenes.Obj("Chest", ik.transform).transform;
            ik.chest.localPosition = Vector3.up;
            ik.hands = new Transform[0];
            ik.playerCamera = Scenes.Obj("Camera", ik.transform);
            ik.playerCamera.transform.localPosition = new Vector3(0, 2, 0);
            return ik;
        }
        Host.Build(() => { own = Body("Own", true); other = Body("Other", false); });
        // The remote copy stands at x = 5, so if both end up aiming at one point it can only be
        // because the target was received, not because they share a position.
        other.transform.position = new Vector3(5, 0, 0);
        Host.Run(0.5f); // the aim eases toward the target over a few frames
        // The own chest is at (0, 1, 0), so it must point along (0, 1, 1) normalized; a dot above
        // 0.999 allows about 2.6 degrees of error.
        Vector3 target = new Vector3(0, 2, 1);
        Assert.True(Vector3.Dot(own.chest.forward, (target - own.chest.position).normalized) > 0.999f);

        // Own writes into a sending stream, and its bytes feed the other copy's reading stream as
        // the network would carry them.
        var sent = new PhotonStream(true);
        own.OnPhotonSerializeView(sent, default);
        other.OnPhotonSerializeView(new PhotonStream(false, sent.ToArray()), default);
        Host.Run(0.5f);
        // From the other chest at (5, 1, 0) the target lies along (−5, 1, 1), so the other copy
        // aims at the same world point, not in the same direction as own.
        Assert.True(Vector3.Dot(other.chest.forward, (target - other.chest.position).normalized) > 0.999f);

        StreamingObject ragdoll = null;
        Host.Build(() => ragdoll = Scenes.Add<StreamingObject>("Ragdoll"));
        ragdoll.transform.position = new Vector3(1, 2, 3);
        var moved = new PhotonStream(true);
        ragdoll.OnPhotonSerializeView(moved, default); // the owner writes its position
        ragdoll.transform.position = Vector3.zero;
        // The same object reads its own bytes back after being moved to the origin, and one step
        // later it is at the written position again.
        ragdoll.OnPhotonSerializeView(new PhotonStream(false, moved.ToArray()), default);
        Host.Step();
        Assert.Equal(new Vector3(1, 2, 3), ragdoll.transform.position);
    }
}
