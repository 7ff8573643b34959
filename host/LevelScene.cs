/*
 * Builds the Level scene in code under one root object named Level, placing each part by local
 * offset and filling the scripts' public fields with the objects made here. The player, ball,
 * keeper, hand targets, goal trigger, effects, audio, water and net come first. The Level
 * component is added last so that it can be given all of them and then be handed back to the
 * player, keeper, goal trigger and goal effects. Offsets line up: the ball starts where the
 * player's hand is, and each keeper hand target starts where the matching hand bone is.
 */
using UnityEngine;
using UnityStandardAssets.Water;

/// <summary>
/// The Level scene: the player with avatar and ball, the keeper with its hand targets, the goal
/// box, goal effects, level audio, water and net.
/// </summary>
public static partial class Scenes
{
    static void BuildLevel()
    {
        GameObject levelObj = Obj("Level");

        GameObject playerObj = Obj("Player", levelObj.transform);
        Animator playerAnim = playerObj.AddComponent<Animator>();
        // The player's events are listed in rising time order, 0, 0.3, 0.5 and 1, and each sends
        // OnAnimationEvent with its own name.
        EngineHost.State(playerAnim, "LevelPlayer", 3).Event(0, "OnAnimationEvent", "LevelAnimStart").Event(0.3f, "OnAnimationEvent", "Splash")
            .Event(0.5f, "OnAnimationEvent", "StartSwimm").Event(1, "OnAnimationEvent", "LevelAnimEnd");
        EngineHost.State(playerAnim, "LevelPlayerInit", 0.1f);
        GameObject avatarObj = Obj("Avatar", playerObj.transform);
        // Hand serves as the hand bone, the hand control bone, the avatar's ball target and both
        // IK hand targets below, so moving it moves all of these at once.
        Transform hand = Obj("Hand", avatarObj.transform, 0.3f, 1.2f, 0.2f).transform;
        Animator avatarAnim = avatarObj.AddComponent<Animator>();
        EngineHost.State(avatarAnim, "Swimming", 1, true);
        EngineHost.State(avatarAnim, "Shoot", 1).Event(0.5f, "BallRelease").Event(1, "ShootEnded");

        // The ball sits under Level, not under the hand, but at the hand's offset (0.3, 1.2, 0.2).
        // With Player and Avatar at zero offset, the two start at the same point.
        GameObject ballObj = Obj("Ball", levelObj.transform, 0.3f, 1.2f, 0.2f);
        ballObj.tag = "Ball";
        Rigidbody ball = ballObj.AddComponent<Rigidbody>();
        // Kinematic, so neither gravity nor collisions move it until a script changes that.
        ball.isKinematic = true;
        ballObj.AddComponent<SphereCollider>().radius = 0.11f;
        Ball ballScript = ballObj.AddComponent<Ball>();
        ballScript.splash = Obj("BallSplash", ballObj.transform).AddComponent<ParticleSystem>();

        Player player = playerObj.AddComponent<Player>();
        player.characterAnimator = avatarAnim;
        player.handBone = hand;
        player.handControlBone = hand;
        player.camTarget = Obj("CamTarget", playerObj.transform, 0, 1, 8).transform;
        player.ball = ball;
        player.dirMin = new Vector3(-1, 0.1f, 1);
        player.dirMax = new Vector3(1, 0.4f, 1);
        player.shootStrength = 5;
        PlayerAvatar avatar = avatarObj.AddComponent<PlayerAvatar>();
        avatar.player = player;
        avatar.ballTarget = hand;
        avatar.ballAnimTransform = Obj("BallAnim", avatarObj.transform, 0, 0.5f, 0.5f).transform;
        avatar.camAnimTransform = Obj("CamAnim", avatarObj.transform, 0, 2, -3).transform;
        PlayerIKController playerIK = avatarObj.AddComponent<PlayerIKController>();
        playerIK.player = player;
        playerIK.rightHandTarget = hand;
        playerIK.leftHandTarget = hand;

        // The keeper stands 8 along z, so its hand bones at x ±0.5, y 1.5 match the hand targets
        // that HandTarget places under Level at (±0.5, 1.5, 8).
        GameObject keeperObj = Obj("Keeper", levelObj.transform, 0, 0, 8);
        GameObject keeperAvatar = Obj("KeeperAvatar", keeperObj.transform);
        Animator keeperAnim = keeperAvatar.AddComponent<Animator>();
        EngineHost.State(keeperAnim, "Idle", 1, true);
        PlayerIKController keeperIK = keeperAvatar.AddComponent<PlayerIKController>();
        Keeper keeper = keeperObj.AddComponent<Keeper>();
        // The same PlayerIKController type serves both sides: the player's copy is given player,
        // and this one is given keeper.
        keeperIK.keeper = keeper;
        keeper.playerAnimator = keeperAnim;
        keeper.ikController = keeperIK;
        keeper.ballRigidBody = ball;
        keeper.leftHandBone = Obj("LeftHand", keeperAvatar.transform, -0.5f, 1.5f, 0).transform;
        keeper.rightHandBone = Obj("RightHand", keeperAvatar.transform, 0.5f, 1.5f, 0).transform;
        keeper.headBone = Obj("Head", keeperAvatar.transform, 0, 1.7f, 0).transform;
        keeper.defCentereAdjust = new Vector3(0, 1, 0);
        keeper.defendDurationAdd = 0.5f;
        keeper.minDefZ = 0;
        keeper.leftHandTarget = HandTarget("LeftHandTarget", levelObj.transform, -0.5f, keeper, keeperIK, ball);
        keeper.rightHandTarget = HandTarget("RightHandTarget", levelObj.transform, 0.5f, keeper, keeperIK, ball);
        // Only the right target gets notifyStopDefending.
        keeper.rightHandTarget.notifyStopDefending = true;
        keeperIK.leftHandTarget = keeper.leftHandTarget.transform;
        keeperIK.rightHandTarget = keeper.rightHandTarget.transform;

        GameObject goalObj = Obj("GoalTrigger", levelObj.transform, 0, 1, 9);
        GoalTrigger goal = goalObj.AddComponent<GoalTrigger>();
        // No BoxCollider is added in this method, so the object must already have one once
        // GoalTrigger is on it; a null here would throw on the next line.
        BoxCollider box = goalObj.GetComponent<BoxCollider>();
        box.isTrigger = true;
        // Centred at (0, 1, 9), the box spans x -1.5 to 1.5, y 0 to 2 and z 8.5 to 9.5, and the
        // net at z 9.5 lies on its back face.
        box.size = new Vector3(3, 2, 1);

        GameObject effectsObj = Obj("GoalEffects", levelObj.transform, 0, 1, 9);
        // The effects object starts inactive; its Goal state is 1.5 long, with AnimationDone at
        // time 1.
        effectsObj.SetActive(false);
        Animator effectsAnim = effectsObj.AddComponent<Animator>();
        EngineHost.State(effectsAnim, "Goal", 1.5f).Event(1, "AnimationDone");
        GoalEffects effects = effectsObj.AddComponent<GoalEffects>();

        GameObject audioObj = Obj("LevelAudio", levelObj.transform);
        // The crowd source sits on the audio object itself and is kept in no field, while idle and
        // whistle get child objects of their own.
        Audio(audioObj, "Crowd");
        LevelAudio levelAudio = audioObj.AddComponent<LevelAudio>();
        levelAudio.idleAudioSource = Audio(Obj("IdleAudio", audioObj.transform), "Idle");
        levelAudio.whissleSource = Audio(Obj("Whistle", audioObj.transform), "Whistle");
        levelAudio.goalClip = AudioClip.Create("Goal");
        levelAudio.missClip = AudioClip.Create("Miss");
        Animator levelAudioAnim = audioObj.AddComponent<Animator>();
        // FadeIn and FadeOut each run a curve over LevelAudio's volume, one from 0 to 1 and the
        // other from 1 to 0.
        EngineHost.State(levelAudioAnim, "FadeIn", 1).Curve(levelAudio, "volume", 0, 1);
        EngineHost.State(levelAudioAnim, "FadeOut", 1).Curve(levelAudio, "volume", 1, 0);

        Water water = Obj("Water", levelObj.transform).AddComponent<Water>();
        Cloth cloth = Obj("GoalNet", levelObj.transform, 0, 1, 9.5f).AddComponent<Cloth>();

        Level level = levelObj.AddComponent<Level>();
        level.player = player;
        level.keeper = keeper;
        level.goalAnimator = effectsAnim;
        level.water = water;
        level.goalCloth = cloth;
        level.levelAudio = levelAudio;
        player.level = level;
        keeper.level = level;
        goal.level = level;
        effects.level = level;
    }

    /// <summary>
    /// Makes one keeper hand target at (x, 1.5, 8) under parent. Its kinematic, gravity-free
    /// Rigidbody and SphereCollider give the ball something to hit, and Ball sets keeperHit when it
    /// collides with an object that carries KeeperHandTarget. rightHand comes from the sign of x:
    /// -0.5 gives the left hand, 0.5 the right, and 0 would also count as left.
    /// </summary>
    static KeeperHandTarget HandTarget(string name, Transform parent, float x, Keeper keeper, PlayerIKController ik, Rigidbody ball)
    {
        GameObject go = Obj(name, parent, x, 1.5f, 8);
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        go.AddComponent<SphereCollider>().radius = 0.12f;
        KeeperHandTarget target = go.AddComponent<KeeperHandTarget>();
        target.keeper = keeper;
        target.rightHand = x > 0;
        target.ikController = ik;
        target.ball = ball;
        target.angleSpeed = 0;
        target.defentForce = 15;
        // stopAtDistance 2 lies above the defend range of 1.6 to 1.9.
        target.stopAtDistance = 2;
        target.defendAtDistanceMin = 1.6f;
        target.defendAtDistanceMax = 1.9f;
        return target;
    }
}
