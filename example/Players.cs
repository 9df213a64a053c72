// Builds a player and an AI as their prefabs would: the player's controller, movement, camera, hands, ragdoll and
// the role's parts; the AI's walking body, eyes, hearing and sound.
using System.Linq;
using GameS;
using Photon.Pun;
using UnityEngine;
using static Scenes;

public static class Players
{
    /// <summary>
    /// Each layer is used both as a GameObject.layer number and, shifted, as a bit mask.
    /// InteractiveLayer 8 gives the mask 1 &lt;&lt; 8 = 256 for the interaction rays. Layer 2 is
    /// Unity's built-in Ignore Raycast layer, so triggers placed on it don't stop rays.
    /// </summary>
    public const int InteractiveLayer = 8, IgnoreRaycastLayer = 2;

    /// <summary>
    /// The root is captured from inside the Host.Build lambda, so the returned value depends on
    /// Host.Build having run the lambda before it returns. The root holds the controller, movement,
    /// stats, audio and ragdoll. Its Camera child at eye height holds the hands and their props,
    /// and its Spine child holds Chest, Head and the ragdoll's Hips bone.
    /// </summary>
    public static GameObject Make(PlayerType type, Vector3 position = default)
    {
        GameObject player = null;
        Host.Build(() =>
        {
            // The object takes the enum value's name, so PlayerType.Dog gives an object named
            // "Dog".
            player = Obj(type.ToString());
            player.tag = "Player";
            player.transform.position = position;
            player.AddComponent<PhotonView>();
            // The animator controller's stand-up state gives control back when it exits.
            player.AddComponent<Animator>().AddBehaviour("Stand", ScriptableObject.CreateInstance<RagdollStandUpAnimation>());
            player.AddComponent<AnimatorController>();
            // With Unity's default controller height of 2, a centre 1 m up makes the capsule span
            // local y 0 to 2. The feet then rest at the root position on a floor whose top is y =
            // 0.
            player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
            // The rigidbody is kinematic, so physics forces never move the root; it moves only
            // through the CharacterController.
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.AddComponent<PlayerStats>();
            var audio = player.AddComponent<PlayerAudio>();
            audio.hitSource = player.AddComponent<AudioSource>();
            audio.hitClips = new[] { new AudioClip("hit") };

            // The camera is a child of the root, so it follows the body. The MainCamera tag is the
            // one Camera.main looks up.
            var camera = Add<Camera>("Camera", player.transform);
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 1.6f, 0);
            camera.gameObject.AddComponent<PlayerCamera>().playerBody = player.transform;
            // Set writes the field by reflection. The name must match a field of PlayerCamera
            // exactly; otherwise GetField returns null and the call throws.
            Set(camera.GetComponent<PlayerCamera>(), "mouseClampY", 80f);
            camera.gameObject.AddComponent<Animator>();
            camera.gameObject.AddComponent<AnimatorController>();
            camera.gameObject.AddComponent<PlayerCameraHeadBob>();

            // The hands hang under the camera, so they turn with the view.
            var hands = Add<PlayerHandsController>("Hands", camera.transform);
            hands.gameObject.AddComponent<Animator>();
            hands.gameObject.AddComponent<AnimatorController>();
            hands.gameObject.AddComponent<PhotonView>();
            var held = Add<HandsObjectsManager>("HandObjects", hands.transform);
            // Each prop becomes an inactive child of HandObjects named after its PropType value,
            // so the held props all start hidden.
            foreach (PropType prop in new[] { PropType.Knife_Prop, PropType.SM_Prop_Pot_01, PropType.SM_Wep_PistolSwat_01 })
                Obj(prop.ToString(), held.transform, false);
            hands.data.handObjectsManagers = new[] { held };
            hands.data.playerCamera = camera;
            // ThrowPoint sits at the camera's own origin, because Obj keeps a zero local position.
            hands.data.throwPoint = Obj("ThrowPoint", camera.transform).transform;

            // The role's own parts come from Human or Dog. Each returns the controller it added,
            // which then gets the shared type and camera.
            PlayerController controller = type == PlayerType.Human ? Human(player) : Dog(player);
            controller.playerType = type;
            controller.playerCamera = camera.gameObject;

            var move = player.AddComponent<PlayerMove>();
            move.data.walkSpeed = 2;
            move.data.runSpeed = 5;
            move.data.gravity = 9.81f;
            move.data.slopeForce = 1;
            move.data.slopeForceRayLength = 1.5f;
            move.data.jumpMiltiplier = 5;
            // Keyframe(time, value) sets zero tangents, so the curve eases from 2 at time 0 down
            // to 0 at 0.3. By symmetry it passes 1 at 0.15.
            move.data.jumpFallOff = new AnimationCurve(new Keyframe(0, 2), new Keyframe(0.3f, 0));

            var interactive = player.AddComponent<PlayerInteractive>();
            interactive.data.playerCamera = camera;
            interactive.data.rayMaxDistance = 3;
            interactive.data.outlineRayMaxDistance = 3;
            // Interaction rays hit only layer 8, the layer Dog puts the spittle blots and poops
            // on.
            interactive.data.interactiveLayers = 1 << InteractiveLayer;

            var ik = player.AddComponent<PlayerBodyIK>();
            ik.playerCamera = camera.gameObject;
            // The hips sit at hip height and size, so rays to the feet or down from the camera meet the body.
            Transform spine = Obj("Spine", player.transform).transform;
            // The spine is 1 m up, the same height as the controller's centre.
            spine.localPosition = new Vector3(0, 1, 0);
            ik.chest = Obj("Chest", spine).transform;
            ik.head = Obj("Head", ik.chest).transform;
            ik.hands = new Transform[0];

            var ragdoll = player.AddComponent<PlayerRagdoll>();
            // A mask of 1 is bit 0 alone, the Default layer.
            ragdoll.layerMask = 1;
            // The body trigger that a flying prop enters, on the layer that rays ignore.
            var body = Add<BoxCollider>("Body", player.transform);
            (body.isTrigger, body.center, body.size, body.gameObject.layer) = (true, new Vector3(0, 1, 0), new Vector3(0.8f, 2, 0.8f), IgnoreRaycastLayer);
            body.gameObject.AddComponent<RagdollTrigger>();
            // A null parent makes the ragdoll camera a root object, so it does not move with the
            // body. It starts inactive.
            ragdoll.ragdollCamera = Add<RagdollCamera>("RagdollCamera", null);
            ragdoll.ragdollCamera.gameObject.SetActive(false);
            // The Hips under Spine are the ragdoll's only bone, flagged both to reset its position
            // and as the head.
            var bone = Add<RagdollComponent>("Hips", spine);
            bone.isResetPosition = true;
            bone.isHead = true;
            bone.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.3f, 0.3f);
            ragdoll.centerPoint = bone.transform;
            ragdoll.rigidbodies = new[] { bone.GetComponent<Rigidbody>() };
            ragdoll.resetRagdolls = new[] { bone };
            // This list names the Animator, move and controller, so all three must already be
            // added; that is why this step comes after the controller and movement.
            ragdoll.components = new Behaviour[] { player.GetComponent<Animator>(), move, controller };
        });
        return player;
    }

    /// <summary>
    /// Adds the human controller, a Leg child with its own Animator and AnimatorController, a shot
    /// audio source and a Bullets parent. Kicking is on with a reload time of 1.
    /// </summary>
    static PlayerController Human(GameObject player)
    {
        var human = player.AddComponent<HumanPlayerController>();
        var leg = Add<HumanPlayerLegTrigger>("Leg", player.transform);
        leg.gameObject.AddComponent<Animator>();
        human.data.humanLegAnimatorController = leg.gameObject.AddComponent<AnimatorController>();
        human.data.shootAudioSource = player.AddComponent<AudioSource>();
        human.data.bulletsParent = Obj("Bullets", player.transform);
        human.data.canKick = true;
        human.data.kickReloadingTime = 1;
        return human;
    }

    /// <summary>
    /// Sitting and standing sizes are shared by the controller and the collider: height 1 centred
    /// at 0.5 sitting, height 2 centred at 1 standing. In both poses the bottom lands at y 0, since
    /// 0.5 − 1/2 = 0 and 1 − 2/2 = 0.
    /// </summary>
    static PlayerController Dog(GameObject player)
    {
        var dog = player.AddComponent<DogPlayerController>();
        // This capsule sits beside the CharacterController; the collider sit and rise values below
        // belong to it.
        player.AddComponent<CapsuleCollider>();
        dog.data.isStand = true;
        dog.data.canSpittle = true;
        dog.data.spittleReloadingTime = 1;
        dog.data.characterControllerHeightSit = 1;
        dog.data.characterControllerHeightRise = 2;
        dog.data.characterColliderHeightSit = 1;
        dog.data.characterColliderHeightRise = 2;
        dog.data.characterControllerCenterSit = dog.data.characterColliderCenterSit = new Vector3(0, 0.5f, 0);
        dog.data.characterControlleCenterRise = dog.data.characterColliderCenterRise = new Vector3(0, 1, 0);
        dog.data.spittleAudio = player.AddComponent<AudioSource>();
        dog.data.eatAudio = player.AddComponent<AudioSource>();
        dog.data.poopAudio = player.AddComponent<AudioSource>();
        dog.data.spittleEffect = player.AddComponent<ParticleSystem>();
        dog.data.spittleStartPos = Obj("SpittleStart", player.transform).transform;
        // The spittle starts 1 m up and 0.5 m ahead of the root.
        dog.data.spittleStartPos.localPosition = new Vector3(0, 1, 0.5f);
        dog.data.poopStartPos = Obj("PoopStart", player.transform).transform;
        // Each of the three pools holds two inactive items built by Pool.
        dog.data.spittleParent = Pool<Spittle>("Spittles", player.transform, 2);
        dog.data.spittleBlotParent = Pool<ClearInteractiveObject>("SpittleBlots", player.transform, 2);
        dog.data.poopsParent = Pool<Poop>("Poops", player.transform, 2);
        // Only the blots get an AudioSource; the spittles and poops do not.
        foreach (Transform blot in dog.data.spittleBlotParent.transform) blot.gameObject.AddComponent<AudioSource>();
        // The human aims at a mess to clean it.
        foreach (Transform mess in dog.data.spittleBlotParent.transform.Cast<Transform>().Concat(dog.data.poopsParent.transform.Cast<Transform>()))
            mess.gameObject.layer = InteractiveLayer;
        return dog;
    }

    // An AI that patrols the level's waypoints of its type and grabs `player` when it catches it.
    public static T AI<T>(AI_ObjectType type, GameObject player, Vector3 position) where T : AI_Object
    {
        // With no parent the AI is a root object, named after its type plus "AI", so
        // AI_ObjectType.Human gives "HumanAI".
        var ai = Add<T>(type + "AI");
        GameObject go = ai.gameObject;
        go.transform.position = position;
        go.AddComponent<Animator>();
        go.AddComponent<AnimatorController>();
        go.AddComponent<AI_View>();
        // The AI hears within a radius of 8.
        go.AddComponent<AI_Hearing>().data.hearingRadius = 8;
        go.AddComponent<AI_Audio>().hearSource = go.AddComponent<AudioSource>();
        var body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 1, 0);
        // The body box is 1 × 2 × 1 centred 1 m up, so it spans y 0 to 2, like the player's body.
        body.size = new Vector3(1, 2, 1);
        var eyes = Add<AI_Eyes>("Eyes", go.transform);
        // The eyes sit 1.6 m up, the same height as the player camera.
        eyes.transform.localPosition = new Vector3(0, 1.6f, 0);
        // The view: a trigger 8 m deep and 6 m wide ahead of the head, on the layer that rays ignore.
        var view = eyes.gameObject.AddComponent<BoxCollider>();
        (view.isTrigger, view.center, view.size, eyes.gameObject.layer) = (true, new Vector3(0, 0, 4), new Vector3(6, 4, 8), IgnoreRaycastLayer);
        ai.data.type = type;
        ai.data.grabRadius = 1.5f;
        // One Head transform at 1.7 m serves as both the head and the look-at point.
        ai.data.head = ai.data.headLookAtPoint = Obj("Head", go.transform).transform;
        ai.data.head.localPosition = new Vector3(0, 1.7f, 0);
        ai.data.playerPos = player.transform;
        // The AI finds the player's camera by the child name "Camera" that Make gives it; under
        // any other name Find returns null.
        ai.data.playerCamera = player.transform.Find("Camera");
        // The grab camera is an inactive root object, separate from the AI's own hierarchy.
        ai.data.grabCamera = Obj("GrabCamera", null, false).transform;
        return ai;
    }

    // A pool of inactive objects under one parent, as the dog's spittles, blots and poops are.
    static GameObject Pool<T>(string name, Transform parent, int count) where T : Component
    {
        // Items are named after the pool plus their index, so a pool named "Spittles" with a count
        // of 2 yields "Spittles0" and "Spittles1". Each item starts inactive with a PhotonView,
        // Rigidbody, BoxCollider and T. A count of 0 leaves an empty parent.
        GameObject pool = Obj(name, parent);
        foreach (int i in Enumerable.Range(0, count))
        {
            GameObject item = Obj(name + i, pool.transform, false);
            item.AddComponent<PhotonView>();
            item.AddComponent<Rigidbody>();
            item.AddComponent<BoxCollider>();
            item.AddComponent<T>();
        }
        return pool;
    }
}
