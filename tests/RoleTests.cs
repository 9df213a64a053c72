/*
 * Exercises the human and dog roles, the RIV and VAC mission timelines and the offline SIN mission
 * chain on a simulated game host. Online matches start through Online, which registers a scene
 * callback that captures both player objects, loads the map, adds the other player and sends its
 * loaded RPC. The tests then drive input with Press and Hold, advance simulated time with Host.Run
 * and Host.Step, and send trigger and collision messages straight to components. The offline tests
 * build their level through Night, which fills the shared fields with mission objects that Use and
 * UseAndCloseNote act on. The Human, Dog and Ui shortcuts are read after one of these helpers has
 * run.
 */
using System.Linq;
using GameS;
using Photon.Pun;
using Steamworks;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

public class RoleTests : GameTest
{
    /// <summary>
    /// Filled by the scene callback in Online once the map is loaded, so Human and Dog can only be
    /// read after Online has run.
    /// </summary>
    GameObject human, dog;
    /// <summary>
    /// The network manager returned by LoadMatch; the kick, fall, proof and helicopter assertions
    /// read its gameStats, proofs and helicopter.
    /// </summary>
    GameNetworkManager gm;
    /// <summary>
    /// Evaluated on every access, so it reads whichever GameUIManager instance exists at that
    /// moment.
    /// </summary>
    static GameUIManagerData Ui => GameUIManager.Instance.data;
    HumanPlayerController Human => human.GetComponent<HumanPlayerController>();
    DogPlayerController Dog => dog.GetComponent<DogPlayerController>();
    /// <summary>
    /// Assertions compare UI text with the localized string for the key, not with a literal.
    /// </summary>
    static string Text(string key) => LocalizationManager.Instance.GetTextByKey(key);
    static MissionNames Current => MissionsManager.Instance.currentMission;

    // An online match on `map`, started from LoadingScene as the room's master: this client plays `role`, the other
    // player joins and loads the map too.
    void Online(PlayerType role, string map = "NightGameScene MP", System.Action scene = null)
    {
        // Added with += before the map loads, so it runs once the map's players exist; the test's
        // own setup runs after the capture and can already use human and dog.
        Host.Scenes[map] += () =>
        {
            (human, dog) = (Object.FindObjectOfType<HumanPlayerController>().gameObject, Object.FindObjectOfType<DogPlayerController>().gameObject);
            scene?.Invoke();
        };
        // The second and third names follow the role: Human gives ("me", "me", "other") and Dog
        // gives ("me", "other", "me").
        bool h = role == PlayerType.Human;
        gm = LoadMatch("me", h ? "me" : "other", h ? "other" : "me", map);
        // The other player is added and reports through the network manager's RPC_PlayerLoaded;
        // 0.04 s of simulated time is then run before the test acts.
        PhotonHost.AddRemotePlayer("other");
        PhotonHost.RemoteRPC(gm.photonView, "RPC_PlayerLoaded");
        Host.Run(0.04f);
    }

    /// <summary>
    /// The key is held for exactly one step and released for one more, so it is up again when the
    /// next call starts.
    /// </summary>
    static void Press(KeyCode key) { Input.SetKey(key, true); Host.Step(); Input.SetKey(key, false); Host.Step(); }
    /// <summary>
    /// The left button is held for the given simulated seconds, then one extra step runs after
    /// release so release handling happens before the caller asserts.
    /// </summary>
    static void Hold(float seconds) { Input.SetMouseButton(0, true); Host.Run(seconds); Input.SetMouseButton(0, false); Host.Step(); }

    // An object with a collider at eye height, on the interactive layer if it is interactive.
    static T Thing<T>(float x, float z) where T : Component
    {
        GameObject go = Obj(typeof(T).Name);
        go.AddComponent<BoxCollider>();
        // Only InteractiveObject subclasses go on the interactive layer; others, such as
        // DestructibleObject, stay on layer 0.
        go.layer = typeof(InteractiveObject).IsAssignableFrom(typeof(T)) ? Players.InteractiveLayer : 0;
        // The height of 1.6 matches the offset Use subtracts when it places the player in front of
        // a target.
        go.transform.position = new Vector3(x, 1.6f, z);
        return go.AddComponent<T>();
    }

    static PropInteractive Prop(PropType type, float z)
    {
        // Props stand on the x = 0 line at the given z, in front of the players.
        var prop = Thing<PropInteractive>(0, z);
        prop.type = type;
        prop.tag = "Prop";
        // Kinematic, so physics does not move the prop, and given a PhotonView so the hands RPCs
        // can name it by ViewID.
        prop.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        prop.gameObject.AddComponent<PhotonView>();
        return prop;
    }

    // The holder's hands pick the prop up, as their RPC tells each client.
    static PhotonView PickUp(GameObject holder, PropInteractive prop)
    {
        PhotonView hands = holder.GetComponentInChildren<PlayerHandsController>().photonView;
        // Sent to all with the prop's view ID and its type name as a string.
        hands.RPC("RPC_PickUpObjectEvent", RpcTarget.All, prop.photonView.ViewID, prop.type.ToString());
        return hands;
    }

    // The thrower's hands pick the prop up and throw it.
    static void Throw(GameObject thrower, PropInteractive prop) =>
        PickUp(thrower, prop).RPC("RPC_ThrowObject", RpcTarget.All, 1f, Vector3.zero, Vector3.forward);

    /// <summary>
    /// The human picks up the pistol, makes seven clicks with six shot events, drops the empty gun
    /// and then kicks the dog; targets lie along z at 5, 9 and 11.
    /// </summary>
    [Fact]
    public void HumanShootsWhileBulletsLastDropsTheEmptyGunAndKicks()
    {
        PropInteractive pistol = null;
        Component vase = null, near = null, far = null;
        Online(PlayerType.Human, scene: () =>
        {
            pistol = Prop(PropType.SM_Wep_PistolSwat_01, 1.5f);
            vase = Thing<DestructibleObject>(0, 5);
            near = Thing<Propanel_PropInteractive>(0, 9);
            far = Thing<Propanel_PropInteractive>(0, 11);
        });
        PlayerHandsController hands = Human.handsController;
        // C is pressed before E picks up the pistol; the pickup is then completed by sending
        // OnObject_PickedUP to the hands.
        Press(KeyCode.C);
        Press(KeyCode.E);
        hands.SendMessage("OnObject_PickedUP");
        // Seven clicks but only six OnGun_Shoot messages; afterwards bullets must read 0 with the
        // shoot sound playing and the drop animation started.
        for (int shot = 0; shot < 7; shot++)
        {
            Hold(0.02f);
            if (shot < 6) hands.SendMessage("OnGun_Shoot");
        }
        Assert.True(Human.bullets == 0 && Human.data.shootAudioSource.isPlaying);
        // The dog's copy is the other client's: it reads none of this client's clicks and keys.
        Assert.True(Human.photonView.IsMine && !Dog.photonView.IsMine && Dog.data.isStand && Dog.data.spittles.All(s => !s.activeSelf));
        Assert.Contains("dog_down_ach", SteamHost.Achievements);
        // The shots take out the vase at z 5 and the panel at z 9 but not the panel at z 11.
        Assert.False(vase.gameObject.activeSelf || near.gameObject.activeSelf);
        Assert.True(far.gameObject.activeSelf);
        // The gun cannot be selected again while the Hand_Drop state runs.
        Assert.True(hands.GetComponent<Animator>().GetState() == "Hand_Drop" && !pistol.canSelect);
        // The drop event returns the pistol to the scene and clears isGun.
        hands.SendMessage("OnObject_Drop");
        Assert.True(pistol.gameObject.activeSelf && !hands.isGun);
        // The dog's body enters the leg's trigger, so the half-second hold lands a kick, counts it
        // and shows the reload indicator, which is hidden again within one second.
        human.transform.Find("Leg").SendMessage("OnTriggerEnter", dog.GetComponent<CharacterController>());
        Hold(0.5f);
        Assert.True(gm.gameStats.dogKicks == 1 && Ui.kickReloadingIndicatorObject.activeSelf);
        Host.Run(1);
        Assert.False(Ui.kickReloadingIndicatorObject.activeSelf);
    }

    [Fact]
    public void KickNeedsTheDogInReachAndNoCooldown()
    {
        Online(PlayerType.Human);
        Transform leg = human.transform.Find("Leg");
        Collider body = dog.GetComponent<CharacterController>();
        // The first swing has nothing in reach; holding again during the next 0.3 s, with the dog
        // now in the trigger, must leave power at 0.
        Hold(0.3f);
        leg.SendMessage("OnTriggerEnter", body);
        Input.SetMouseButton(0, true);
        Host.Run(0.3f);
        Assert.Equal(0f, Human.power);
        Input.SetMouseButton(0, false);
        Host.Run(1);
        // After a second's wait the dog leaves reach, so this swing counts no kick and the dog
        // stays at its starting spot (0, 0, 3).
        leg.SendMessage("OnTriggerExit", body);
        Hold(0.3f);
        Assert.True(gm.gameStats.dogKicks == 0 && dog.transform.position == new Vector3(0, 0, 3));
        Host.Run(1);
        // With the dog in reach and a second since the last swing, a hold kicks once and pushes
        // the dog past z 3.
        leg.SendMessage("OnTriggerEnter", body);
        Hold(0.3f);
        Assert.True(gm.gameStats.dogKicks == 1 && dog.transform.position.z > 3);
    }

    [Fact]
    public void DogSpitsPoopsEatsSitsAndGetsKicked()
    {
        // Distinct clips are assigned so the audio assertions can tell the start sound from the
        // spit sound.
        Online(PlayerType.Dog, scene: () => (Dog.data.spittleStartClip, Dog.data.spittleClip) = (new AudioClip("start"), new AudioClip("spit")));
        DogPlayerControllerData d = Dog.data;
        // Holding for 0.5 s plays the start clip; on release one pooled spittle is launched,
        // unparented, with forward velocity, and the audio switches to the spit clip.
        Input.SetMouseButton(0, true);
        Host.Run(0.5f);
        Assert.Equal(d.spittleStartClip, d.spittleAudio.clip);
        Input.SetMouseButton(0, false);
        Host.Step();
        GameObject spittle = d.spittles.Single(s => s.activeSelf);
        Assert.True(spittle.transform.parent == null && spittle.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.True(d.spittleAudio.clip == d.spittleClip && d.spittleEffect.isPlaying);
        Assert.True(!Dog.data.canSpittle && Ui.spittleReloadingIndicatorObject.activeSelf);
        // The spit becomes available again within one second.
        Host.Run(1);
        Assert.True(Dog.data.canSpittle);
        // Two meals of 60 would make 120, but poopPower stops at 100 and the indicator fills to 1.
        for (int i = 0; i < 2; i++) Dog.Eat(60);
        Assert.True(Dog.data.poopPower == 100 && d.eatAudio.isPlaying && Ui.poopIndicator.fillAmount == 1);
        House house = Object.FindObjectOfType<House>();
        Collider body = dog.GetComponent<CharacterController>();
        // Inside the house trigger, Q poops for 25% house damage and earns the achievement; the
        // next poop is made after leaving the trigger.
        house.SendMessage("OnTriggerEnter", body);
        Press(KeyCode.Q);
        Assert.Contains("surprise_ach", SteamHost.Achievements);
        Assert.True(d.poopAudio.isPlaying && Dog.data.poopPower == 0 && Ui.houseDamageIndicatorText.text == "25%");
        GameObject inside = d.poops.Single(p => p.activeSelf);
        house.SendMessage("OnTriggerExit", body);
        Dog.Eat(100);
        Press(KeyCode.Q);
        // The human steps into the poop left outside, which added no damage and gives none back.
        d.poops.Single(p => p.activeSelf && p != inside).SendMessage("OnTriggerEnter", human.GetComponent<CharacterController>());
        // Only the stepped-on poop goes away; the one inside the house stays active and the damage
        // stays at 25%.
        Assert.True(d.poops.Count(p => p.activeSelf) == 1 && Ui.houseDamageIndicatorText.text == "25%");
        // C makes the dog sit: head IK on, controller height 1 and the capsule along the z axis
        // (direction 2), with the hint now showing the stand text.
        Press(KeyCode.C);
        Assert.True(!Dog.data.isStand && dog.GetComponent<PlayerBodyIK>().isHeadIK);
        Assert.True(dog.GetComponent<CharacterController>().height == 1 && dog.GetComponent<CapsuleCollider>().direction == 2);
        Assert.Equal(Text("game_UI_stand_text"), Ui.dogPosInfoText.text);
        // The human's kick as the dog's client receives it.
        var view = dog.GetComponent<PhotonView>();
        view.RPC("RPC_KickSoundEffect", RpcTarget.All);
        // The sound RPC goes to all and the kick to others; afterwards the hit sound plays, health
        // is below 100, one kick is counted and after 0.5 s the dog is past z 4.
        view.RPC("RPC_GetKick", RpcTarget.Others, Vector3.forward, 1f);
        Assert.True(dog.GetComponent<PlayerAudio>().hitSource.isPlaying && dog.GetComponent<PlayerStats>().health < 100);
        Assert.Equal(1, gm.gameStats.dogKicks);
        Host.Run(0.5f);
        Assert.True(dog.transform.position.z > 4);
    }

    [Fact]
    public void PoolsHandOutFreeObjectsAndBadIndexesAreIgnored()
    {
        // A 0.05 s reload lets spits follow each other quickly.
        Online(PlayerType.Dog, scene: () => Dog.data.spittleReloadingTime = 0.05f);
        // 99 is short of 100, and Q at that value must not earn the achievement.
        Dog.Eat(99);
        Press(KeyCode.Q);
        Assert.DoesNotContain("surprise_ach", SteamHost.Achievements);
        // Two spit-and-wait rounds leave every pooled spittle active.
        for (int i = 0; i < 2; i++) { Hold(0.3f); Host.Run(2); }
        Assert.All(Dog.data.spittles, s => Assert.True(s.activeSelf));
        Vector3[] landed = Dog.data.spittles.Select(s => s.transform.position).ToArray();
        // With every spittle in use, another hold moves none of them: the landed positions are
        // unchanged.
        Hold(0.3f);
        Assert.Equal(landed, Dog.data.spittles.Select(s => s.transform.position));
        // Three full meals and presses leave every pooled poop active.
        for (int i = 0; i < 3; i++) { Dog.Eat(100); Press(KeyCode.Q); }
        Assert.All(Dog.data.poops, p => Assert.True(p.activeSelf));
        var view = dog.GetComponent<PhotonView>();
        // -1 and 2 are passed as pool indexes; for RPC_Spittle the first two arguments pick the
        // spittle and the blot, as the house-damage test shows. None of these calls may throw.
        view.RPC("RPC_Poop", RpcTarget.All, -1);
        view.RPC("RPC_Poop", RpcTarget.All, 2);
        view.RPC("RPC_Spittle", RpcTarget.All, 2, 0, Vector3.zero, Quaternion.identity, 1f);
        view.RPC("RPC_Spittle", RpcTarget.All, 0, -1, Vector3.zero, Quaternion.identity, 1f);
        GameS.Scene.IsPhoton = false; // the single game's path
        // On the offline path the final Q must leave poopPower at 100.
        Hold(0.3f);
        Press(KeyCode.Q);
        Assert.Equal(100, Dog.data.poopPower);
    }

    [Fact]
    public void PlayersDropAndStandUpAtRest()
    {
        PropInteractive knife = null;
        // The knife lies at z 6, in front of the players.
        Online(PlayerType.Dog, scene: () => knife = Prop(PropType.Knife_Prop, 6));
        Animator animator = dog.GetComponent<Animator>();
        Dog.Eat(100);
        Press(KeyCode.Q);
        GameObject poop = Dog.data.poops.Single(p => p.activeSelf);
        // The human steps into the poop, which removes the poop, disables the human controller,
        // counts one fall and earns the achievement.
        poop.SendMessage("OnTriggerEnter", human.GetComponent<CharacterController>());
        Assert.False(poop.activeSelf || Human.enabled);
        Assert.True(human.GetComponent<PlayerAudio>().hitSource.isPlaying && gm.gameStats.humanFalls == 1);
        Assert.Contains("human_down_ach", SteamHost.Achievements);
        // The human throws the knife and its collider is fed to the dog's body trigger; the dog
        // goes ragdoll with its controller, character controller and camera off, the ragdoll
        // camera on and health reduced.
        Throw(human, knife);
        dog.transform.Find("Body").SendMessage("OnTriggerEnter", knife.GetComponent<Collider>());
        Assert.False(Dog.enabled || dog.GetComponent<CharacterController>().enabled || Dog.playerCamera.activeSelf);
        Assert.True(dog.GetComponent<PlayerStats>().health < 100 && Dog.playerRagdoll.ragdollCamera.gameObject.activeSelf);
        // The body tumbles aside onto a tray, comes to rest and stands up on the floor under it, the mask's one layer.
        Host.Build(() => { var tray = Add<BoxCollider>("Tray"); (tray.size, tray.gameObject.layer, tray.transform.position) = (new Vector3(2, 0.1f, 2), Players.InteractiveLayer, new Vector3(1, 0.05f, 3)); });
        Transform hips = dog.GetComponentInChildren<RagdollComponent>().transform;
        // The hips are moved over the tray at (1, 0.5, 3) and rolled 90 degrees about z; after 1.5
        // s the dog stands at (1, 0, 3), which keeps the hips' x and z but puts it on the floor
        // rather than on the tray.
        hips.position = new Vector3(1, 0.5f, 3);
        hips.localRotation = Quaternion.Euler(0, 0, 90);
        Host.Run(1.5f);
        Assert.True(animator.GetState() == "Stand" && animator.GetFloat("Spine") == 1);
        Assert.Equal(new Vector3(1, 0, 3), dog.transform.position);
        // The human's copy stands up when the human's client says so.
        Assert.NotEqual("Stand", human.GetComponent<Animator>().GetState());
        PhotonHost.RemoteRPC(human.GetComponent<PhotonView>(), "RPC_DisableRagdoll");
        Host.Step();
        Assert.Equal("Stand", human.GetComponent<Animator>().GetState());
        // Standing restores the camera but not control; the controller and character controller
        // come back once the animator plays Idle, not before.
        Assert.True(Dog.playerCamera.activeSelf && !Dog.enabled);
        animator.Play("Idle");
        Assert.True(Dog.enabled && dog.GetComponent<CharacterController>().enabled);
    }

    [Fact]
    public void OnlyAFlyingPropOfTheOtherRoleDropsAPlayer()
    {
        PropInteractive ball = null;
        Online(PlayerType.Dog, scene: () => ball = Prop(PropType.SM_Prop_Pot_01, 6));
        Transform hips = dog.GetComponentInChildren<RagdollComponent>().transform;
        // The same collision is sent three times: with the pot at rest, after the dog throws it
        // and after the human throws it; the dog stays enabled after the first two and is disabled
        // by the third.
        var hit = new Collision(ball.GetComponent<Collider>());
        hips.SendMessage("OnCollisionEnter", hit);
        Throw(dog, ball);
        hips.SendMessage("OnCollisionEnter", hit);
        Assert.True(Dog.enabled);
        Throw(human, ball);
        hips.SendMessage("OnCollisionEnter", hit);
        Assert.False(Dog.enabled);
        // The human's copy is the other client's: this client's right click and T leave it holding and standing.
        PickUp(human, ball);
        // The right button is held across the T press and released after it.
        Input.SetMouseButton(1, true);
        Press(KeyCode.T);
        Input.SetMouseButton(1, false);
        Assert.True(Human.enabled && Human.handsController.GetComponent<Animator>().GetState() == "Hand_PickUp");
    }

    [Fact]
    public void SpittleDamagesTheHouseWithin0To100AndTheHumanCleansIt()
    {
        BoxCollider wall = null;
        // The wall at z 6 is the object the spittle's collision reports as hit.
        Online(PlayerType.Human, scene: () => (wall = Add<BoxCollider>("Wall")).transform.position = new Vector3(0, 1.6f, 6));
        var at = new Vector3(0, 1.6f, 2);
        // Spittle 0 and blot 0 are launched from `at`.
        dog.GetComponent<PhotonView>().RPC("RPC_Spittle", RpcTarget.All, 0, 0, at, Quaternion.identity, 0.5f);
        GameObject spittle = Dog.data.spittles[0], blot = Dog.data.spittleBlots[0];
        // The spittle enters the house trigger before it hits the wall, so its blot adds 15%
        // damage and the fill reads 0.15.
        Object.FindObjectOfType<House>().SendMessage("OnTriggerEnter", spittle.GetComponent<Collider>());
        spittle.SendMessage("OnCollisionEnter", new Collision(wall, new ContactPoint(at, Vector3.back)));
        Assert.False(spittle.activeSelf);
        Assert.True(Ui.houseDamageIndicatorText.text == "15%" && Ui.houseDamageIndicator.fillAmount == 0.15f);
        Assert.True(blot.activeSelf && blot.GetComponent<AudioSource>().isPlaying);
        // The blot is parented to the wall and placed at the contact point.
        Assert.True(blot.transform.parent == wall.transform && blot.transform.position == at);
        // Cleaning with E removes the blot and takes its 15 back, from 15% to 0%.
        Press(KeyCode.E);
        Assert.True(!blot.activeSelf && Ui.houseDamageIndicatorText.text == "0%");
        // Damage is set to 60 directly, so the next clean is checked against a nonzero value.
        MissionsManager.Instance.AddHouseDamage(60);
        // A blot outside the house added nothing, so cleaning it gives nothing back.
        dog.GetComponent<PhotonView>().RPC("RPC_Spittle", RpcTarget.All, 1, 1, at, Quaternion.identity, 0.5f);
        Dog.data.spittles[1].SendMessage("OnCollisionEnter", new Collision(wall, new ContactPoint(at, Vector3.back)));
        Press(KeyCode.E);
        Assert.True(!Dog.data.spittleBlots[1].activeSelf && Ui.houseDamageIndicatorText.text == "60%");
        // Another 60 would make 120, but the text shows 100% and the fill 1.
        MissionsManager.Instance.AddHouseDamage(60);
        Assert.True(Ui.houseDamageIndicatorText.text == "100%" && Ui.houseDamageIndicator.fillAmount == 1);
        // Cleaning 150 from 100 stops at 0%.
        MissionsManager.Instance.CleanHouseDamage(150);
        Assert.Equal("0%", Ui.houseDamageIndicatorText.text);
    }

    [Fact]
    public void RivMeetingFindProofsAndEscapeEndInHumanWin()
    {
        Online(PlayerType.Human);
        Assert.True(Current == MissionNames.Meeting_RIV && Ui.guestMissionScreen.activeSelf);
        Assert.Equal(Text("Meeting_Hum_RIV"), Ui.missionText.text);
        // 10 s take 500 m off the guest's distance, i.e. 50 m per second, so the remaining (meters
        // − 500) m need 0.02 s each; the extra 0.01 s carries the run past the arrival.
        float meters = Meeting_RIV_Mission.guestMeters;
        Host.Run(10);
        Assert.Equal(meters - 500 + "m", Ui.guestMetersText.text);
        Host.Run((meters - 500) * 0.02f + 0.01f);
        Assert.True(Current == MissionNames.FindProofs_RIV && gm.proofs[0].activeSelf && Ui.findProofsMissionScreen.activeSelf && !Ui.guestMissionScreen.activeSelf);
        // The proofs timer starts at 8:00 (7:59 after 0.04 s in the timer test), so 481 s runs it
        // out and Escape begins.
        Host.Run(481);
        Assert.True(Current == MissionNames.Escape_RIV && Ui.escapeMissionScreen.activeSelf && !Ui.findProofsMissionScreen.activeSelf);
        Assert.Equal(Text("Escape_Hum_RIV"), Ui.missionText.text);
        // After 61 s of Escape the helicopter is out, and 60 s later the game ends with the
        // human's end title.
        Host.Run(61);
        Assert.True(gm.helicopter.activeSelf);
        Host.Run(60);
        Assert.True(Ui.gameEndScreen.activeSelf && Ui.gameEndTitle.key == "game_UI_gameEnd_human");
    }

    [Theory]
    [InlineData(75, MissionNames.FindProofs_RIV)]
    [InlineData(76, MissionNames.Escape_RIV)]
    public void MeetingLeadsToProofsUpTo75DamageElseToEscape(int damage, MissionNames next)
    {
        // Up to 75 damage the meeting leads to FindProofs, from 76 on to Escape; 260 s lets the
        // meeting end in both cases.
        Online(PlayerType.Human);
        MissionsManager.Instance.AddHouseDamage(damage);
        Host.Run(260);
        Assert.Equal(next, Current);
    }

    [Fact]
    public void ProofsAndEscapeTimersRollOverRunOutAndCallTheHelicopterOnce()
    {
        Online(PlayerType.Dog);
        // Accepting FindProofs by name skips the meeting.
        MissionsManager.Instance.AcceptMission("FindProofs_RIV");
        Host.Run(0.04f);
        // After 0.04 s the timer shows 7:59, so it counts down from 8:00 and drops the fraction of
        // a second.
        Assert.Equal("7:59", Ui.findProofsTimerText.text);
        Host.Run(60);
        Assert.Equal("6:59", Ui.findProofsTimerText.text);
        // 0.04 + 60 + 419.5 = 479.54 s have run, leaving 0.46 s shown as 0:00; one more second
        // ends it, and 0.54 s into Escape its timer shows 1:59 of two minutes.
        Host.Run(419.5f);
        Assert.Equal("0:00", Ui.findProofsTimerText.text);
        Host.Run(1);
        Assert.True(Current == MissionNames.Escape_RIV && Ui.escapeTimerText.text == "1:59");
        // The helicopter is not out at 59.54 s into Escape and is out at 60.54 s.
        Host.Run(59);
        Assert.False(gm.helicopter.activeSelf);
        Host.Run(1);
        Assert.True(gm.helicopter.activeSelf && !Ui.gameEndScreen.activeSelf);
        // Hiding the helicopter by hand shows it is not called again: 60 s later the game ends
        // with it still hidden.
        gm.helicopter.SetActive(false);
        Host.Run(60);
        Assert.True(Ui.gameEndScreen.activeSelf && !gm.helicopter.activeSelf);
    }

    /// <summary>
    /// Three mushrooms in a row at z 4.5, 5 and 5.5, on the interactive layer.
    /// </summary>
    static void Mushrooms() { for (int i = 0; i < 3; i++) Thing<Collect_mushrooms_Mission_Interactive>(0, 4.5f + i * 0.5f); }

    [Fact]
    public void DogCollectsThreeMushroomsAndKillEnemyStarts()
    {
        Online(PlayerType.Dog, "VacationGameScene MP", Mushrooms);
        Assert.Equal(Text("Collect_mushrooms_Dog_VAC"), Ui.missionText.text);
        // Each E press collects one mushroom; after three none remain and Kill_enemy starts with
        // its dog text.
        for (int i = 0; i < 3; i++) Press(KeyCode.E);
        Assert.Empty(Object.FindObjectsOfType<Collect_mushrooms_Mission_Interactive>());
        Assert.True(Current == MissionNames.Kill_enemy_VAC && Ui.missionText.text == Text("Kill_enemy_Dog_VAC"));
    }

    [Theory]
    [InlineData(PlayerType.Human, "VacationGameScene MP")]
    [InlineData(PlayerType.Dog, "NightGameScene MP")]
    public void MushroomsNeedTheDogAndTheirMission(PlayerType role, string map)
    {
        // A human on the vacation map, or the dog on the night map, whose mission is different,
        // must leave all three mushrooms in place.
        Online(role, map, Mushrooms);
        human.transform.position = dog.transform.position;
        Press(KeyCode.E);
        Assert.Equal(3, Object.FindObjectsOfType<Collect_mushrooms_Mission_Interactive>().Length);
    }

    /// <summary>
    /// Set by Night's scene callback; player is the human that NightGame returns.
    /// </summary>
    GameObject player;
    Component house, room, means, dig, selfie, key, pet, strange, book, safe, combination, safeKey, keyInfo, wrench, rustedLock, basement;
    DoorInteractive door, basementDoor;
    Chapter1_Complete_Trigger chapter;

    // The offline night level with the SIN chain's objects in a row; those a step unlocks start unselectable.
    void Night(bool selectable)
    {
        // x grows by 4 per created object, so the objects stand 4 m apart along x at z 10 in
        // creation order.
        float x = 0;
        T S<T>(bool locked = false, Component next = null) where T : Component
        {
            var t = Thing<T>(x += 4, 10);
            // Locked steps can be selected only when Night gets true; steps that are not locked
            // always can.
            if (t is InteractiveObject o) o.canSelect = selectable || !locked;
            // The successor is written into the nextMissionInteractiveObject field by name, which
            // links the chain.
            if (next) Set(t, "nextMissionInteractiveObject", next);
            return t;
        }
        DoorInteractive Door()
        {
            var d = S<DoorInteractive>();
            d.gameObject.AddComponent<AudioSource>();
            (d.isLocked, d.openDoorClip, d.lockedDoorClip) = (true, new AudioClip("open"), new AudioClip("locked"));
            d.transform.parent = Obj("Frame").transform;
            return d;
        }
        Host.Build(Audio);
        // Plain assignment replaces any callback registered for the offline scene.
        Host.Scenes["NightGameScene"] = () =>
        {
            player = NightGame(PlayerType.Human);
            house = S<Infiltrate_the_house_SIN_Mission_Trigger>();
            door = Door();
            door.gameObject.AddComponent<Find_DoorKeyDoorObject_Night_SIN_Mission_Interactive>();
            Set(key = S<Find_DoorKey_Night_SIN_Mission_Interactive>(), "lockedDoor", door);
            pet = S<Take_a_pet_place_SIN_Mission_Interactive>();
            Set(pet, "takePetPlayableDirector", pet.gameObject.AddComponent<PlayableDirector>());
            keyInfo = S<Find_out_what_the_key_is_SIN_Mission_Interactive>(true);
            // Steps are created before those that point to them, so keyInfo exists for safeKey and
            // combination for safe.
            safeKey = S<Safe_Key_SIN_Mission_Interactive>(true, keyInfo);
            combination = S<Find_combination_SIN_Mission_Interaction>(true);
            Set(safe = S<Try_to_open_save_SIN_Mission_Interactive>(true, combination), "keyInteractiveObject", safeKey);
            // The selfie is a second Dig_burial object flagged isSelfie, hidden until digging
            // reveals it.
            Set(selfie = S<Dig_burial_SIN_Mission_Interactive>(false, safe), "isSelfie", true);
            Set(dig = S<Dig_burial_SIN_Mission_Interactive>(true), "digedObject", selfie.gameObject);
            selfie.gameObject.SetActive(false);
            // The means trigger has a 5 m radius; the last test shows that a player 6 m away does
            // not set it off.
            Set(means = S<Find_out_what_that_means_SIN_Mission_Trigger>(false, dig), "radius", 5f);
            book = S<Find_a_book_SIN_Mission_Interactive>(true);
            strange = S<Find_something_strange_SIN_Mission_Interactive>(true, book);
            room = S<Infiltrate_in_suspect_room_SIN_Mission_Trigger>(false, strange);
            wrench = S<Break_a_rusted_lock_SIN_Mission_Interactive>();
            Set(rustedLock = S<Break_a_rusted_lock_SIN_Mission_Interactive>(), "isLock", true);
            Set(rustedLock, "lockedDoor", basementDoor = Door());
            basement = S<Enter_basement_SIN_Mission_Interactive>();
            chapter = S<Chapter1_Complete_Trigger>();
            chapter.playableDirector = chapter.gameObject.AddComponent<PlayableDirector>();
        };
        // The scene is loaded by name and 0.2 s are run so the callback has built the level before
        // the test starts.
        GameS.Scene.LoadScene("NightGameScene", true);
        Host.Run(0.2f);
    }

    // The player walks up to the object, looks at it and presses E.
    void Use(Component target)
    {
        // The player stands 1.5 m in front of the target on the −z side at floor level, so with
        // objects at eye height 1.6 it faces the target straight on.
        player.transform.position = target.transform.position - new Vector3(0, 1.6f, 1.5f);
        Press(KeyCode.E);
    }

    void UseAndCloseNote(Component target, string note)
    {
        Use(target);
        // A note both shows and pauses the game; HideNote closes it before the next step.
        Assert.True(NotesManager.Instance.notesParent.Find(note).gameObject.activeSelf && GameManager.Instance.isPause);
        NotesManager.Instance.HideNote();
    }

    [Fact]
    public void SinChainRunsFromInfiltrateTheHouseToReturnToBase()
    {
        Night(false);
        Collider body = player.GetComponent<CharacterController>();
        AudioSource doorAudio = door.GetComponent<AudioSource>();
        // The door is locked at first: using it starts the key mission and plays the locked clip.
        Use(door);
        Assert.True(Current == MissionNames.Find_DoorKey_Night_SIN && doorAudio.clip == door.lockedDoorClip);
        house.SendMessage("OnTriggerEnter", body);
        Use(key);
        Assert.Equal(MissionNames.Take_a_pets_place_SIN, Current);
        // With the key found, using the door plays the open clip.
        Use(door);
        Assert.Equal(door.openDoorClip, doorAudio.clip);
        // The pet step hides the player and the game screen and plays its timeline once.
        Use(pet);
        Assert.False(player.activeSelf || Ui.gameScreen.activeSelf || pet.GetComponent<PlayableDirector>().playCount != 1);
        // The timeline returns the player and signals the next mission.
        player.SetActive(true);
        MissionsManager.Instance.AcceptMission("Infiltrate_in_suspect_room_SIN");
        room.SendMessage("OnTriggerEnter", body);
        UseAndCloseNote(strange, "Find_something_strange_SIN");
        UseAndCloseNote(book, "Find_a_book_SIN");
        Assert.Equal(MissionNames.Find_out_what_that_means_SIN, Current);
        // The player was last placed at the book, 4 m along x from the means trigger, within its
        // radius, so hovering advances to digging.
        means.SendMessage("OnMouseEnter");
        Use(dig);
        Assert.False(dig.gameObject.activeSelf);
        UseAndCloseNote(selfie, "Selfie_in_burial");
        Assert.Equal(MissionNames.Try_to_open_safe_SIN, Current);
        Use(safe);
        Use(combination);
        Assert.Equal(MissionNames.Open_safe_SIN, Current);
        // With the combination found, the safe swings to 225 degrees about y within one second,
        // checked to two decimal places.
        Use(safe);
        Host.Run(1);
        Assert.Equal(225, safe.transform.eulerAngles.y, 2);
        Use(safeKey);
        Use(keyInfo);
        Assert.Equal(MissionNames.Break_a_rusted_lock_SIN, Current);
        // Without the wrench the lock keeps the basement door locked; after the wrench, the lock
        // disappears and the door unlocks.
        Use(rustedLock);
        Assert.True(basementDoor.isLocked);
        Use(wrench);
        Use(rustedLock);
        Assert.False(basementDoor.isLocked || rustedLock.gameObject.activeSelf);
        Use(basement);
        Assert.Equal(Text("Return_to_base_SIN"), Ui.missionText.text);
        // The chapter trigger hides the player, stops the music and plays the ending once;
        // ChapterComplete then goes through LoadingScene to the main menu with the cursor visible.
        chapter.SendMessage("OnTriggerEnter", body);
        Assert.False(player.activeSelf || AudioManager.Instance.musicSource.isPlaying || chapter.playableDirector.playCount != 1);
        chapter.ChapterComplete();
        Host.Run(0.2f);
        Assert.True(SceneManager.GetActiveScene().name == "MainMenuScene" && Cursor.visible);
        Assert.Equal(new[] { "LoadingScene", "MainMenuScene" }, SceneManager.loaded.TakeLast(2));
    }

    [Fact]
    public void SinStepsIgnoreUseOutsideTheirStepAndUnknownNames()
    {
        // Every object is selectable here, so only the mission checks can refuse their use.
        Night(true);
        // An unknown name and a name in the wrong case must leave the mission at
        // Infiltrate_the_house_SIN.
        MissionsManager.Instance.AcceptMission("No_such_mission");
        MissionsManager.Instance.AcceptMission("find_a_book_sin");
        Component[] used = { strange, book, dig, safe, combination, safeKey, keyInfo, wrench, rustedLock, basement };
        foreach (Component o in used) Use(o);
        room.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        means.SendMessage("OnMouseEnter");
        Assert.Equal(MissionNames.Infiltrate_the_house_SIN, Current);
        Assert.All(used, o => Assert.True(o.gameObject.activeSelf));
        Assert.False(selfie.gameObject.activeSelf || GameManager.Instance.isPause);
        // With the right mission active, hovering from 6 m, beyond the 5 m radius, still leaves
        // the mission unchanged.
        MissionsManager.Instance.AcceptMission("Find_out_what_that_means_SIN");
        player.transform.position = means.transform.position + new Vector3(6, 0, 0);
        means.SendMessage("OnMouseEnter");
        Assert.Equal(MissionNames.Find_out_what_that_means_SIN, Current);
    }
}
