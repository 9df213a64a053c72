// Level, AI and player: NightGameScene as the mission menu loads it, with a built player and AI, driven by frames, input and engine messages.
using System;
using System.Linq;
using GameS;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Scenes;
using Object = UnityEngine.Object;

/// <summary>
/// Each test loads the night level through Night, then moves the player with input axes, keys and
/// mouse, spawns interactive objects in front of the camera, and sends the engine messages that
/// triggers and animation events would.
/// </summary>
public class PlayerTests : GameTest
{
    /// <summary>
    /// Set by the NightGameScene builder inside Night; ai is found after the load.
    /// </summary>
    GameObject player;
    HumanAI ai;
    static LevelManager Level => LevelManager.Instance;
    PlayerHandsController Hands => player.GetComponentInChildren<PlayerHandsController>();
    Transform Cam => player.transform.Find("Camera");
    /// <summary>
    /// The areas of house 0, in the order the level collects their way points.
    /// </summary>
    Area[] Areas => Level.data.houses[0].AreasManager.data.areas;

    // Loads NightGameScene through LoadingScene with a player of `type` at (0,0,20) that the level spawns and its human AI at (0,0,10).
    void Night(PlayerType type = PlayerType.Human, Action<House> house = null)
    {
        // The builder runs when NightGameScene loads. The house hook runs right after the player
        // is built, and OnlyActiveHumanWayPointsAreCollected depends on its edits being in place
        // when the level collects way points.
        Host.Scenes["NightGameScene"] = () =>
        {
            player = NightGame(type);
            house?.Invoke(Object.FindObjectOfType<LevelManager>().data.houses[0]);
        };
        Host.Build(Audio);
        GameS.Scene.LoadScene("NightGameScene");
        Host.Run(0.1f);
        ai = Object.FindObjectOfType<HumanAI>();
        // Set after the load so the look tests always use 5. With it, one axis unit turns 0.5°:
        // Mouse(20, 10) yaws the body 10° and pitches the camera to 355°.
        GameSettingsManager.mouseSensitivity = 5;
    }

    /// <summary>
    /// Holds the key for exactly one frame, enough for a GetKeyDown check and never a repeat.
    /// </summary>
    static void Press(KeyCode key) { Input.SetKey(key, true); Host.Step(); Input.SetKey(key, false); }

    static void RunUntil(Func<bool> done, float max)
    {
        // Counts 0.02 s for each step and fails once max seconds have passed without done becoming
        // true.
        for (float t = 0; !done(); t += 0.02f) { Assert.True(t < max); Host.Step(); }
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) => Assert.True(Vector3.Distance(expected, actual) < tolerance, $"{expected} != {actual}");

    /// <summary>
    /// Applies the axes for one frame, then zeroes them for a second frame so the turn is not
    /// repeated.
    /// </summary>
    static void Mouse(float x, float y) { Input.SetAxis("Mouse X", x); Input.SetAxis("Mouse Y", y); Host.Step(); Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0); Host.Step(); }

    // An interactive object on the interactive layer where the camera's ray meets the floor (or `at`).
    T Thing<T>(Vector3? at = null, Action<GameObject> more = null) where T : InteractiveObject
    {
        T thing = null;
        Host.Build(() =>
        {
            var go = Obj(typeof(T).Name);
            go.layer = Players.InteractiveLayer;
            // Without at, the object goes where the camera ray meets y = 0: distance y /
            // −forward.y along forward. Example: at height 1.6 looking 45° down, forward.y ≈
            // −0.707, so the object lands about 2.26 along the ray, 1.6 ahead on the floor. This
            // needs the camera tilted down, which is why callers run Mouse(0, -90) first.
            go.transform.position = at ?? Cam.position + Cam.forward * (Cam.position.y / -Cam.forward.y);
            go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            if (typeof(PropInteractive).IsAssignableFrom(typeof(T))) go.AddComponent<Rigidbody>();
            // more runs before the component is added, so the component already finds the extra
            // parts (hinge parent, Animator, PhotonView, rotation) when it is created.
            more?.Invoke(go);
            thing = go.AddComponent<T>();
        });
        // One frame lets the player's look check find the new object.
        Host.Step();
        return thing;
    }

    PropInteractive PickUp<T>(PropType type, Action<GameObject> more = null) where T : PropInteractive
    {
        var prop = Thing<T>(null, more);
        prop.type = type;
        // E starts the pickup. The OnObject_PickedUP message completes it, so the held copy
        // appears.
        Press(KeyCode.E);
        Hands.SendMessage("OnObject_PickedUP");
        return prop;
    }

    // A door turns on a hinge parent that holds its audio source.
    static void Hinge(GameObject door)
    {
        // GetComponentInParent later finds this AudioSource from the door. Turning the hinge
        // changes which way the door swings.
        var hinge = Add<AudioSource>("Hinge");
        hinge.transform.position = door.transform.position;
        door.transform.SetParent(hinge.transform);
    }

    static AudioClip Sound => AudioManager.Instance.soundSource.lastOneShot;

    [Fact]
    public void LevelSetupActivatesTheHouseAndGivesTheAIItsWayPoints()
    {
        Night();
        Assert.True(Level.data.houses[0].gameObject.activeSelf);
        // Way points come from the areas in order. The AI gets a separate list holding the same
        // points, and each area's delays are at least 1 s.
        Assert.Equal(Areas.Select(a => a.data.humanWayPoint), Level.data.humanWayPoints);
        Assert.Equal(Areas.Select(a => a.data.dogWayPoint), Level.data.dogWayPoints);
        Assert.Equal(Level.data.humanWayPoints.OrderBy(w => w.ID), ai.data.wayPoints.OrderBy(w => w.ID));
        Assert.NotSame(Level.data.humanWayPoints, ai.data.wayPoints);
        Assert.Equal(Areas[1].data.humanDelayTime, Level.GetAreaDelay(1, AI_ObjectType.Human));
        Assert.Equal(Areas[0].data.dogDelayTime, Level.GetAreaDelay(0, AI_ObjectType.Dog));
        Assert.True(Areas.All(a => a.data.humanDelayTime >= 1 && a.data.dogDelayTime >= 1));
        Assert.True(player.activeSelf);
        float seconds = Level.data.levelTimeSeconds;
        Host.Run(1);
        // One simulated second of Host.Run adds one second to the level clock.
        Assert.Equal(seconds + 1, Level.data.levelTimeSeconds, 3);
    }

    [Fact]
    public void AreaDelaysOfEachRoleAddUpTo12Seconds()
    {
        // Cloning area 0 twice gives 4 areas. Each role's delays must still total 12 s, spread
        // over the larger count.
        Night(house: h => { for (int i = 0; i < 2; i++) Object.Instantiate(h.data.areasManager.transform.GetChild(0).gameObject, h.data.areasManager.transform); });
        Assert.Equal(4, Areas.Length);
        Assert.Equal(12f, Areas.Sum(a => a.data.humanDelayTime), 3);
        Assert.Equal(12f, Areas.Sum(a => a.data.dogDelayTime), 3);
        // An AI type outside Human and Dog gets NaN as its delay.
        Assert.True(float.IsNaN(Level.GetAreaDelay(0, (AI_ObjectType)2)));
    }

    [Fact]
    public void OnlyActiveHumanWayPointsAreCollected()
    {
        // Area 1's human way point is switched off before collection, so only area 0's is
        // gathered. Both dog points remain.
        Night(house: h => h.data.areasManager.transform.GetChild(1).GetComponent<Area>().data.humanWayPoint.isActive = false);
        Assert.Equal(new[] { Areas[0].data.humanWayPoint }, Level.data.humanWayPoints);
        Assert.Equal(2, Level.data.dogWayPoints.Count);
        Assert.Equal(new[] { Areas[0].data.humanWayPoint }, ai.data.wayPoints);
    }

    [Fact]
    public void LevelClockWrapsSecondsAndMinutes()
    {
        Night();
        // Trace: 59.99 plus a 0.02 s frame wraps seconds to 0 and minutes 11 → 12. From minute 12
        // the same wrap sends minutes back to 0.
        Level.data.levelTimeSeconds = 59.99f;
        Level.data.levelTimeMinutes = 11;
        Host.Step();
        Assert.Equal((0f, 12f), (Level.data.levelTimeSeconds, Level.data.levelTimeMinutes));
        Level.data.levelTimeSeconds = 59.99f;
        Host.Step();
        Assert.Equal((0f, 0f), (Level.data.levelTimeSeconds, Level.data.levelTimeMinutes));
    }

    [Fact]
    public void AIPatrolsItsWayPointsAndRefillsThem()
    {
        Night(house: h =>
        {
            // Off the grid: the last step toward it leaves a rounding error that stoppingDistance 0 must not wait for.
            foreach (var spot in h.GetComponentsInChildren<AI_AnimatorInteractive>(true))
            {
                spot.transform.position = new Vector3(-3, 0, 2.8f);
                spot.moveToPos = true;
                spot.interactivePos = Obj("Seat", spot.transform).transform;
                spot.interactivePos.localPosition = new Vector3(0, 0, -1);
            }
        });
        Animator animator = ai.GetComponent<Animator>();
        for (int round = 0; round < 2; round++)
        {
            // Each round heads for the way point at stateID, sits at its seat (point + (0, 0, −1))
            // with the agent and collider off, stands after that area's delay within 0.05 s, and
            // returns to the point.
            AreaWayPoint point = ai.data.currentWayPoints[ai.data.stateID];
            Assert.Equal(point.position, ai.data.navAgent.destination);
            RunUntil(() => animator.GetBool("isSitting"), 10);
            float sat = Time.time;
            Host.Run(0.32f);
            Near(point.position + new Vector3(0, 0, -1), ai.transform.position);
            Assert.False(ai.data.navAgent.enabled || ai.GetComponent<Collider>().enabled);
            RunUntil(() => !animator.GetBool("isSitting"), 12);
            float delay = Level.GetAreaDelay(point.ID, AI_ObjectType.Human);
            Assert.InRange(Time.time - sat, delay - 0.05f, delay + 0.05f);
            Host.Run(0.32f);
            Near(point.position, ai.transform.position, 0.1f);
            Assert.True(ai.data.navAgent.enabled && ai.GetComponent<Collider>().enabled);
            Assert.Equal(ai.data.currentWayPoints[ai.data.stateID].position, ai.data.navAgent.destination);
            // Two points at the start: one remains after the first visit, and after the second the
            // list is refilled to 2.
            Assert.Equal(round + 1, ai.data.currentWayPoints.Count);
        }
    }

    [Fact]
    public void AIHearsFollowsGrabsAndResetsThePlayer()
    {
        Night();
        var hearing = ai.GetComponent<AI_Hearing>();
        // Hearing the same spot twice sends the AI there at speed 2.5 and resets worry to 0.
        hearing.Hear(new Vector3(2, 0, 10));
        hearing.Hear(new Vector3(2, 0, 10));
        Near(new Vector3(2, 0, 10), ai.data.navAgent.destination);
        Assert.Equal((2.5f, 0f), (ai.data.navAgent.speed, hearing.data.worryLevel));
        Assert.True(ai.GetComponent<AudioSource>().isPlaying);

        player.transform.position = new Vector3(0, 0, 14);
        // The trigger message on the eyes starts the chase, with its music and start sound.
        ai.transform.Find("Eyes").SendMessage("OnTriggerStay", player.GetComponent<CharacterController>());
        Assert.True(ai.data.isFollow);
        Assert.Equal("followingLoopMusicClip", AudioManager.Instance.musicSource.clip.name);
        Assert.Equal("startFollowClip", Sound.name);
        RunUntil(() => ai.data.isGrabing, 3);
        Vector3 head = ai.data.headLookAtPoint.position;
        // During the grab the player is deactivated, the grab camera replaces it and the game
        // screen is hidden.
        Assert.False(player.activeSelf);
        Assert.True(ai.data.grabCamera.gameObject.activeSelf);
        Assert.False(GameUIManager.Instance.data.gameScreen.activeSelf);
        Assert.Equal("gameMusicClip", AudioManager.Instance.musicSource.clip.name);

        // Just over 2 s later the player is back at its spawn (0, 0, 20). The grab camera sits
        // where the player was, at height 1.6, facing the AI's head as it was at the grab, and
        // patrol resumes.
        Host.Run(2.1f);
        Assert.True(player.activeSelf);
        Near(new Vector3(0, 0, 20), player.transform.position);
        Transform grab = ai.data.grabCamera;
        Assert.False(grab.gameObject.activeSelf);
        Near(new Vector3(0, 1.6f, 14), grab.position);
        Assert.True(Quaternion.Angle(Quaternion.LookRotation(head - grab.position), grab.rotation) < 1);
        Assert.True(GameUIManager.Instance.data.gameScreen.activeSelf);
        Assert.False(ai.data.isGrabing);
        Assert.Equal(ai.data.currentWayPoints[ai.data.stateID].position, ai.data.navAgent.destination);
    }

    [Fact]
    public void WorryBelowTenWaitsAndAtTenSendsTheAI()
    {
        Night();
        var hearing = ai.GetComponent<AI_Hearing>();
        Vector3 patrol = ai.data.navAgent.destination;
        ai.transform.position = new Vector3(0, 0, 10);
        hearing.Hear(new Vector3(0, 0, 13));
        hearing.Hear(new Vector3(0, 0, 13.5f));
        hearing.Hear(new Vector3(0, 0, 20));
        // Three sounds bring worry to 7.5, below 10, so the patrol destination stays and no sound
        // plays. The fourth reaches 10 and sends the AI.
        Assert.Equal(7.5f, hearing.data.worryLevel, 3);
        Assert.Equal(patrol, ai.data.navAgent.destination);
        Assert.False(ai.GetComponent<AudioSource>().isPlaying);
        hearing.Hear(new Vector3(0, 0, 15.5f));
        Near(new Vector3(0, 0, 15.5f), ai.data.navAgent.destination);
        Assert.True(ai.GetComponent<AudioSource>().isPlaying);
    }

    // The engine's trigger check: the eyes get OnTriggerStay while the player's pivot is inside their view box, OnTriggerExit when it leaves.
    bool inView;
    void Look()
    {
        var view = ai.transform.Find("Eyes").GetComponent<BoxCollider>();
        // Puts the player's pivot into the box's local frame (inverse rotation, minus center) and
        // compares it to half the size on each axis. The eyes' scale is not applied.
        Vector3 p = Quaternion.Inverse(view.transform.rotation) * (player.transform.position - view.transform.position) - view.center;
        bool inside = Math.Abs(p.x) <= view.size.x / 2 && Math.Abs(p.y) <= view.size.y / 2 && Math.Abs(p.z) <= view.size.z / 2;
        if (inside || inView)
            view.SendMessage(inside ? "OnTriggerStay" : "OnTriggerExit", player.GetComponent<CharacterController>());
        inView = inside;
    }

    [Fact]
    public void AISeesThePlayerAheadFollowsItAndLosesItBehindAWall()
    {
        Night(PlayerType.Dog);
        // Half a second of walking gives the AI a defined heading.
        Host.Run(0.5f);
        Vector3 walk = (ai.data.navAgent.destination - ai.transform.position).normalized;
        // Four units behind the AI is outside the view box; four units ahead is inside.
        player.transform.position = ai.transform.position - walk * 4;
        Look();
        Assert.False(ai.data.isFollow);
        player.transform.position = ai.transform.position + walk * 4;
        Look();
        Assert.True(ai.data.isFollow);
        Assert.Equal("followingLoopMusicClip", AudioManager.Instance.musicSource.clip.name);
        // The player ducks behind a wall, then slips out of view.
        Host.Build(() => Add<BoxCollider>("Wall").transform.position = ai.transform.position + walk * 3 + new Vector3(0, 0.5f, 0));
        Look();
        player.transform.position = ai.transform.position + walk * 30;
        // 345 frames of 0.02 s make 6.9 s after sight is lost: still chasing. By 7.1 s the chase
        // has ended, the music is back and the patrol point is restored.
        for (int frame = 0; frame < 345; frame++) { Look(); Host.Step(); }
        Assert.True(ai.data.isFollow);
        Host.Run(0.2f);
        Assert.False(ai.data.isFollow);
        Assert.Equal("gameMusicClip", AudioManager.Instance.musicSource.clip.name);
        Assert.Equal(ai.data.currentWayPoints[ai.data.stateID].position, ai.data.navAgent.destination);

        // Seen while sitting out a waypoint, the player walks out of view in the open: the chase outlasts the sitting and ends 7 s on, the waypoint still to do.
        RunUntil(() => ai.GetComponent<Animator>().GetBool("isSitting"), 20);
        int left = ai.data.currentWayPoints.Count;
        // The player is seen 0.5 s before this sitting would end.
        Host.Run(Level.GetAreaDelay(ai.data.currentWayPoints[ai.data.stateID].ID, AI_ObjectType.Human) - 0.5f);
        player.transform.position = ai.transform.position + ai.transform.forward * 4;
        Look();
        Assert.True(ai.data.isFollow);
        player.transform.position += ai.transform.forward * 30;
        Look();
        Host.Run(6.9f);
        Assert.True(ai.data.isFollow);
        Host.Run(0.2f);
        Assert.False(ai.data.isFollow);
        Assert.Equal(left, ai.data.currentWayPoints.Count);
    }

    [Fact]
    public void PlayerWalksRunsJumpsLooksAndBobs()
    {
        Night();
        Animator body = player.GetComponent<Animator>(), bob = Cam.GetComponent<Animator>();
        Input.SetAxis("Vertical", 1);
        Host.Run(1);
        // Walking moves 2 units per second (z 20 → 22). Shift raises this to 5 (22 → 27), and the
        // animator values go from 0.5 to 1.
        Assert.Equal(22, player.transform.position.z, 2);
        Assert.Equal((0.5f, true, 0.5f), (body.GetFloat("moveSpeed"), bob.GetBool("isMove"), bob.GetFloat("speed")));
        Input.SetKey(KeyCode.LeftShift, true);
        Host.Run(1);
        Assert.Equal(27, player.transform.position.z, 2);
        Assert.Equal((1f, 1f), (body.GetFloat("moveSpeed"), bob.GetFloat("speed")));

        var slope = Add<BoxCollider>("Slope");
        slope.size = new Vector3(4, 1, 4);
        slope.transform.position = new Vector3(0, -0.2f, 27);
        // A slope tilted 20° under the player, who starts at y 1, must pull it below 0.85 within
        // one frame.
        slope.transform.rotation = Quaternion.Euler(20, 0, 0);
        player.transform.position = new Vector3(0, 1, 27);
        Host.Step();
        Assert.True(player.transform.position.y < 0.85f);

        Input.SetAxis("Vertical", 0);
        Input.SetKey(KeyCode.LeftShift, false);
        Host.Run(1);
        Assert.Equal((0f, false), (body.GetFloat("moveSpeed"), bob.GetBool("isMove")));
        Press(KeyCode.Space);
        Host.Run(0.2f);
        Assert.True(player.transform.position.y > 0.5f);
        RunUntil(() => !player.GetComponent<PlayerMove>().data.isJumping, 3);
        Assert.Equal(0, player.transform.position.y, 3);

        Mouse(20, 10);
        Assert.Equal(10, player.transform.eulerAngles.y, 3);
        Assert.Equal(355, Cam.localEulerAngles.x, 3);
    }

    [Fact]
    public void PitchIsClampedToMouseClampY()
    {
        Night();
        Mouse(0, 1000);
        // Pitch stops at 80° each way: 280 is −80 wrapped.
        Assert.Equal(280, Cam.localEulerAngles.x, 3);
        Mouse(0, -1000);
        Assert.Equal(80, Cam.localEulerAngles.x, 3);
    }

    [Fact]
    public void NoInputWhilePausedOrOutsideAGame()
    {
        Night();
        Press(KeyCode.Escape);
        Assert.True(GameManager.Instance.isPause);
        // The first pass is paused. The second unpauses but clears isGame. In both, axes, jump and
        // mouse must leave position and angles untouched.
        for (int i = 0; i < 2; i++)
        {
            Input.SetAxis("Vertical", 1);
            Input.SetKey(KeyCode.Space, true);
            Mouse(20, 20);
            Host.Run(0.5f);
            Near(new Vector3(0, 0, 20), player.transform.position, 1e-5f);
            Assert.Equal((0f, 0f), (player.transform.eulerAngles.y, Cam.localEulerAngles.x));
            Input.SetKey(KeyCode.Space, false);
            GameManager.Instance.isPause = false;
            GameManager.Instance.isGame = false;
        }
    }

    [Fact]
    public void LookingAtADoorOutlinesItAndEOpensAndClosesIt()
    {
        Night();
        // The door is 2 ahead at eye height, so the camera ray meets it at once.
        var door = Thing<DoorInteractive>(new Vector3(0, 1.6f, 22), Hinge);
        var hinge = door.GetComponentInParent<AudioSource>();
        door.openDoorClip = new AudioClip("open");
        Assert.True(door.GetComponent<Outline>().enabled);
        Assert.Same(door, PlayerInteractive.Instance.currentInteractiveObject);

        Press(KeyCode.E);
        Host.Run(1);
        Assert.Equal(90, door.transform.localEulerAngles.y, 2);
        Assert.True(hinge.isPlaying && hinge.clip == door.openDoorClip);
        Press(KeyCode.E);
        Host.Run(1);
        Assert.Equal(0, door.transform.localEulerAngles.y, 2);
        // With the hinge turned 180°, the same open swings the door to 270° local instead of 90°.
        hinge.transform.rotation = Quaternion.Euler(0, 180, 0);
        Press(KeyCode.E);
        Host.Run(1);
        Assert.Equal(270, door.transform.localEulerAngles.y, 2);

        var cupboard = Thing<AnimatorInteractive>(new Vector3(-2, 1.6f, 20), go => { go.AddComponent<Animator>(); go.AddComponent<AnimatorController>(); });
        // Mouse(-180, 0) yaws 90° left, toward the cupboard at x = −2. Two Mouse(180, 0) calls
        // then face +x, where nothing is, so the highlight clears.
        Mouse(-180, 0);
        Assert.False(door.GetComponent<Outline>().enabled);
        Assert.Same(cupboard, PlayerInteractive.Instance.currentInteractiveObject);
        Press(KeyCode.E);
        Assert.True(cupboard.GetComponent<Animator>().GetBool("isOpened"));
        Press(KeyCode.E);
        Assert.False(cupboard.GetComponent<Animator>().GetBool("isOpened"));
        Mouse(180, 0);
        Mouse(180, 0);
        Assert.Null(PlayerInteractive.Instance.currentInteractiveObject);
        Assert.False(cupboard.GetComponent<Outline>().enabled);
    }

    [Fact]
    public void LockedDoorPlaysTheLockedClipAndStaysShut()
    {
        Night();
        var door = Thing<DoorInteractive>(new Vector3(0, 1.6f, 22), Hinge);
        var hinge = door.GetComponentInParent<AudioSource>();
        door.isLocked = true;
        door.lockedDoorClip = new AudioClip("locked");
        Press(KeyCode.E);
        Host.Run(1);
        // A locked door plays its locked clip on the hinge source and neither turns nor marks
        // itself open.
        Assert.True(hinge.isPlaying && hinge.clip == door.lockedDoorClip);
        Assert.Equal(0, door.transform.localEulerAngles.y, 2);
        Assert.False(door.isOpen);
    }

    [Fact]
    public void HandsPickUpDropAndThrowATurningKnife()
    {
        Night();
        // Pitches 45° down so the spawned things land on the floor ahead.
        Mouse(0, -90);
        var pot = PickUp<PropInteractive>(PropType.SM_Prop_Pot_01);
        // The held copy is the HandObjects child named after the PropType, while the world object
        // is deactivated.
        Transform held = Hands.transform.Find("HandObjects/SM_Prop_Pot_01");
        Assert.False(pot.gameObject.activeSelf);
        Assert.True(held.gameObject.activeSelf);
        Assert.Equal("pickUpItemClip", Sound.name);
        Input.SetMouseButton(1, true);
        Host.Step();
        Input.SetMouseButton(1, false);
        Assert.Equal("Hand_Drop", Hands.GetComponent<Animator>().GetState());
        Hands.SendMessage("OnObject_Drop");
        Assert.True(pot.gameObject.activeSelf);
        // A drop puts the prop one unit along the camera's forward with no velocity.
        Near(Cam.position + Cam.forward, pot.transform.position);
        Assert.Equal(Vector3.zero, pot.GetComponent<Rigidbody>().velocity);
        Assert.False(held.gameObject.activeSelf);
        Assert.Null(Hands.data.TakenItem);

        // Turns 45° so the knife spawns away from the dropped pot.
        Mouse(90, 0);
        var knife = PickUp<Knife_PropInteractive>(PropType.Knife_Prop, go => go.transform.rotation = Quaternion.Euler(90, 0, 0));
        Assert.True(Hands.transform.Find("HandObjects/Knife_Prop").gameObject.activeSelf);
        Input.SetMouseButton(0, true);
        Host.Run(0.5f);
        Input.SetMouseButton(0, false);
        Host.Step();
        Assert.Equal("Hand_Throw", Hands.GetComponent<Animator>().GetState());
        Hands.SendMessage("OnObject_Throw");
        Assert.True(knife.gameObject.activeSelf && knife.isFly);
        Near(Cam.position + Cam.forward, knife.transform.position);
        // After 0.5 s of charging, the knife leaves at Cam.forward × 12 with the player's
        // rotation.
        Near(Cam.forward * 10 * 0.4f * 3, knife.GetComponent<Rigidbody>().velocity, 0.01f);
        Assert.Equal(player.transform.rotation.eulerAngles, knife.transform.rotation.eulerAngles);
        Assert.Equal("throwItemClip", Sound.name);
        Assert.Null(Hands.data.TakenItem);
    }

    [Fact]
    public void APistolArmsTheHumanOnline()
    {
        Night();
        Mouse(0, -90);
        // Online play is switched on before the pickup, and the pistol gets a PhotonView before
        // its component is added.
        GameS.Scene.IsPhoton = true;
        PickUp<PropInteractive>(PropType.SM_Wep_PistolSwat_01, go => go.AddComponent<PhotonView>());
        Assert.True(Hands.isGun);
        // Holding the pistol sets body animator layer 3 to full weight; dropping it sets the
        // weight back to 0.
        Assert.Equal(1f, player.GetComponent<Animator>().GetLayerWeight(3));
        Assert.Equal("HumanHand_Show_Gun", Hands.GetComponent<Animator>().GetState());
        Assert.True(Hands.transform.Find("HandObjects/SM_Wep_PistolSwat_01").gameObject.activeSelf);
        Hands.SendMessage("OnObject_Drop");
        Assert.False(Hands.isGun);
        Assert.Equal(0f, player.GetComponent<Animator>().GetLayerWeight(3));
    }

    [Fact]
    public void ASecondPickupIsIgnoredWhileHandsAreFull()
    {
        Night();
        Mouse(0, -90);
        var pot = PickUp<PropInteractive>(PropType.SM_Prop_Pot_01);
        // A second E while holding the pot must leave the knife in the world and its held copy
        // hidden.
        var knife = Thing<Knife_PropInteractive>();
        Press(KeyCode.E);
        Assert.Same(pot.gameObject, Hands.data.TakenItem);
        Assert.True(knife.gameObject.activeSelf);
        Assert.False(Hands.transform.Find("HandObjects/Knife_Prop").gameObject.activeSelf);
    }

    [Fact]
    public void ASittingDogDropsItsPropAndGetsTheStandAlertInsteadOfThePickup()
    {
        Night(PlayerType.Dog);
        Mouse(0, -90);
        PickUp<PropInteractive>(PropType.SM_Prop_Pot_01);
        // C makes the dog sit, which drops the held pot. A pickup tried while sitting shows the
        // stand alert instead.
        Press(KeyCode.C);
        Assert.Equal("Hand_Drop", Hands.GetComponent<Animator>().GetState());
        Hands.SendMessage("OnObject_Drop");
        Assert.Equal(0, player.transform.position.y, 3);
        var pot = Thing<PropInteractive>();
        Press(KeyCode.E);
        Assert.Null(Hands.data.TakenItem);
        Assert.Equal("GameUI_StandAlert", GameUIManager.Instance.data.dogStandAlertAnimator.GetState());
        Assert.True(pot.gameObject.activeSelf);
    }

    [Fact]
    public void AThrowAgainstAnObstacleLandsAtTheHitPoint()
    {
        Night();
        Mouse(0, -90);
        var pot = PickUp<PropInteractive>(PropType.SM_Prop_Pot_01);
        var wall = Add<BoxCollider>("Wall");
        // The wall is a unit box centred 0.2 beyond the drop point, so its near face is at z −
        // 0.5: 0.3 short of the free drop point. The pot lands on that face.
        wall.transform.position = Cam.position + Cam.forward + new Vector3(0, 0, 0.2f);
        Hands.SendMessage("OnObject_Throw");
        Assert.True(pot.gameObject.activeSelf);
        Assert.Equal(wall.transform.position.z - 0.5f, pot.transform.position.z, 3);
    }
}
