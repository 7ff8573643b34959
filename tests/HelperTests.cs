using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The helper components, each hosted on its own GameObject by the engine stand-in.
/// </summary>
public class HelperTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so this reset runs before each one and no
    /// objects, time or state carry over between tests.
    /// </summary>
    public HelperTests()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// Each call makes a new GameObject, so two Add calls never share an object; parts that must
    /// sit together are added with AddComponent on the returned component's gameObject.
    /// </summary>
    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Reads normalizedTime of the current state on base layer 0, the value the animation tests
    /// compare to three decimals.
    /// </summary>
    static float StateTime(Animator anim)
    {
        return anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    [Fact]
    public void AnimatePositionEasesTowardARandomTargetWithinItsRange()
    {
        AnimatePosition mover = Add<AnimatePosition>("Buoy");
        mover.transform.position = new Vector3(10, 0, 0);
        mover.minPosition = new Vector3(1, 0, 0);
        mover.maxPosition = new Vector3(2, 0, 0);
        mover.lerpTime = 5;
        mover.positionTime = 0.5f;
        // For the first 0.5 seconds, the positionTime, the object must not move at all.
        EngineHost.Run(0.5f);
        Assert.Equal(new Vector3(10, 0, 0), mover.transform.position);
        EngineHost.Run(0.1f);
        // The asserted bounds all lie above the start at x = 10 and at most 12, which only holds
        // if the eased target is 10 plus an offset between minPosition.x 1 and maxPosition.x 2.
        Assert.InRange(mover.transform.position.x, 10.1f, 11f);
        EngineHost.Run(3f);
        Assert.InRange(mover.transform.position.x, 10.9f, 12f);
        Assert.Equal(0f, mover.transform.position.y);
    }

    [Fact]
    public void AnimateRotationTurnsInLocalOrWorldSpace()
    {
        Transform parent = new GameObject("Parent").transform;
        parent.rotation = Quaternion.Euler(0, 0, 90);
        AnimateRotation local = Add<AnimateRotation>("Local");
        AnimateRotation world = Add<AnimateRotation>("World");
        local.transform.SetParent(parent, false);
        world.transform.SetParent(parent, false);
        local.local = true;
        local.rotation = world.rotation = new Vector3(0, 90, 0);
        // At 90 degrees per second, 0.5 seconds gives a 45-degree turn about y.
        EngineHost.Run(0.5f);
        Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, 45, 0), local.transform.localRotation), 0f, 0.1f);
        // The local turn leaves localRotation at plain Euler(0, 45, 0); the world turn is applied
        // on top of the parent's 90 degrees about z, and Euler(0, 45, 90) is exactly 45 about y
        // composed with that 90 about z.
        Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, 45, 90), world.transform.rotation), 0f, 0.1f);
    }

    [Fact]
    public void AnimateRotationExTurnsItsObjectByTheCurve()
    {
        AnimateRotationEx rotator = Add<AnimateRotationEx>("Rotator");
        Transform flag = new GameObject("Flag").transform;
        rotator.rotateObject = flag.gameObject;
        rotator.rotateDirection = new Vector3(0, 90, 0);
        rotator.directionCurve = AnimationCurve.Linear(0, 0, 1, 1);
        EngineHost.Run(1f);
        // The speed rises with the curve: 90 * (0.02 + 0.04 + ... + 1) * 0.02 degrees.
        Assert.Equal(45.9f, flag.localEulerAngles.y, 1);
        // The rotator's own transform must stay at identity: only rotateObject turns.
        Assert.Equal(Quaternion.identity, rotator.transform.rotation);
    }

    [Fact]
    public void BouyancyPushesTheBodyBackIntoTheBandAroundTheWater()
    {
        GameObject water = new GameObject("Water");
        water.transform.position = new Vector3(0, 1, 0);
        Rigidbody body = Add<Rigidbody>("Boat");
        body.useGravity = false;
        Bouyancy bouyancy = body.gameObject.AddComponent<Bouyancy>();
        bouyancy.Water = water;
        bouyancy.WaterOffset = 0.5f;
        bouyancy.MaxMagnitudeY = 0.25f;
        // After one frame the body sits at the water's y of 1 plus WaterOffset 0.5.
        EngineHost.Frame();
        Assert.Equal(1.5f, body.position.y, 3);
        body.position = new Vector3(0, 2, 0);
        EngineHost.Run(2f);
        // Starting 0.5 above that line, after two seconds it must be back within MaxMagnitudeY
        // 0.25 of 1.5 and still moving down; gravity is off, so only the component can have pushed
        // it.
        Assert.InRange(body.position.y, 1.25f, 1.75f);
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void BaseCameraAndLookAtObjectLookAtTheTarget()
    {
        Transform target = new GameObject("Ball").transform;
        target.position = new Vector3(3, 4, 5);
        BaseCamera baseCamera = Add<BaseCamera>("BaseCamera");
        baseCamera.UseLookAt = true;
        baseCamera.LookAtObject = target.gameObject;
        LookAtObject look = Add<LookAtObject>("PlayerCamera");
        look.transform.position = new Vector3(0, 0, 10);
        look.targetObject = target;
        // BaseCamera sits at the origin, so its forward must point along the target's own position
        // vector, while the LookAtObject camera at z = 10 must point along the target minus its
        // own position.
        EngineHost.Frame();
        Assert.InRange(Vector3.Angle(target.position, baseCamera.transform.forward), 0f, 0.01f);
        Assert.InRange(Vector3.Angle(target.position - look.transform.position, look.transform.forward), 0f, 0.01f);
    }

    [Fact]
    public void AnimationControllerToolsPausesScrubsAndResumes()
    {
        GameObject avatar = new GameObject("Avatar");
        avatar.SetActive(false);
        AnimationControllerTools tools = avatar.AddComponent<AnimationControllerTools>();
        // The test adds no Animator itself, so the one read here came along with
        // AnimationControllerTools.
        Animator anim = avatar.GetComponent<Animator>();
        EngineHost.State(anim, "Swim", 1, true);
        avatar.SetActive(true);
        EngineHost.Run(0.3f);
        // After 0.3 seconds the Swim state, one second long, reads 0.3; pausing must then freeze
        // it there through the next 0.2 seconds.
        tools.playing = false;
        EngineHost.Run(0.2f);
        Assert.Equal(0.3f, StateTime(anim), 3);
        tools.animationPosition = 0.7f;
        EngineHost.Frame();
        Assert.Equal(0.7f, StateTime(anim), 3);
        // Once resumed, 0.1 seconds carry it from the scrubbed 0.7 to 0.8, with the speed back at
        // 1.
        tools.playing = true;
        EngineHost.Run(0.1f);
        Assert.Equal(1f, anim.speed);
        Assert.Equal(0.8f, StateTime(anim), 3);
    }

    [Fact]
    public void IKControllersSetTheHandGoalsAndForwardAnimEvents()
    {
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(1, 2, 3);
        IKTest ikTest = Add<IKTest>("IKTest");
        ikTest.anim = ikTest.gameObject.AddComponent<Animator>();
        ikTest.targetR = target;
        ikTest.weightR = 0.5f;

        GameObject keeperObject = new GameObject("Keeper");
        keeperObject.SetActive(false);
        Keeper keeper = keeperObject.AddComponent<Keeper>();
        keeper.ballRigidBody = keeperObject.AddComponent<Rigidbody>();
        keeper.DoDefend();
        GameObject avatar = new GameObject("Avatar");
        avatar.SetActive(false);
        PlayerIKController controller = avatar.AddComponent<PlayerIKController>();
        controller.keeper = keeper;
        controller.player = keeperObject.AddComponent<Player>();
        controller.rightHandTarget = controller.leftHandTarget = target;
        controller.rightPositionAdjust = Vector3.up;
        controller.rightHandWeight = controller.rightHandRotationWeight = 0.5f;
        Animator anim = avatar.GetComponent<Animator>();
        EngineHost.State(anim, "Dive", 0.1f).Event(1, "AnimEvent", "Done");
        avatar.SetActive(true);
        EngineHost.Run(0.2f);

        // IKTest's goal and weight must arrive unchanged, while PlayerIKController's goals are
        // shifted by its adjust vectors.
        Assert.Equal(target.position, ikTest.anim.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(0.5f, ikTest.anim.GetIKPositionWeight(AvatarIKGoal.RightHand));
        // The right hand goal is the target (1, 2, 3) plus rightPositionAdjust Vector3.up, giving
        // (1, 3, 3); the left hand has no adjustment.
        Assert.Equal(new Vector3(1, 3, 3), anim.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(target.position, anim.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(0.25f, anim.GetIKRotationWeight(AvatarIKGoal.RightHand));
        // DoDefend ran before the frames, so false here shows that the Dive state's AnimEvent,
        // passed on by the controller, ended the defence.
        Assert.False(keeper.isDefending);
    }

    [Fact]
    public void MenuContainerPlaysShowOrHideOnceUntilStateChanged()
    {
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        Animator anim = panel.AddComponent<Animator>();
        MenuContainer menu = panel.AddComponent<MenuContainer>();
        menu.animator = anim;
        menu.showState = "PanelIn";
        menu.hideState = "PanelOut";
        EngineHost.State(anim, "PanelIn", 0.5f).Event(1, "StateChanged", "Show:Main");
        EngineHost.State(anim, "PanelOut", 0.5f).Event(1, "StateChanged", "Hide:Main");
        int told = 0;
        menu.OnStateChanged += sender => told++;
        panel.SetActive(true);
        menu.visible = false;
        EngineHost.Frame();
        menu.Show(true);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("PanelOut"));
        Assert.False(menu.visible);
        // 0.6 seconds run past the 0.5-second PanelOut state, so its StateChanged event has set
        // lastState and raised OnStateChanged exactly once, which told counts.
        EngineHost.Run(0.6f);
        Assert.Equal("Hide:Main", menu.lastState);
        Assert.Equal(1, told);
        // A second Show(true) after the state change plays PanelIn, so the call isn't blocked once
        // the earlier animation has reported back.
        menu.Show(true);
        EngineHost.Frame();
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("PanelIn"));
    }

    static UILabel[] Labels(params string[] texts)
    {
        // Each label is named after the text it holds.
        return texts.Select(t => { UILabel l = Add<UILabel>(t); l.text = t; return l; }).ToArray();
    }

    [Fact]
    public void TypersRevealLettersByPosition()
    {
        UILabelTyper typer = Add<UILabelTyper>("Title");
        typer.GetComponent<UILabel>().text = "0123456789";
        UILabelTyperMulti first = Add<UILabelTyperMulti>("Rows1");
        first.labels = Labels("abcd", "efgh");
        UILabelTyperMulti second = Add<UILabelTyperMulti>("Rows2");
        second.labels = Labels("ijkl", "mnop");
        UILabelTyperMultiController controller = Add<UILabelTyperMultiController>("Rows");
        controller.multiTypers = new[] { first, second };
        EngineHost.Frame();
        // Half of the ten characters leaves 01234; the controller's 0.375 spans all 16 letters of
        // both typers, and 0.375 × 16 = 6 gives abcd and ef of the first, with nothing of the
        // second, whose labels are switched off.
        typer.position = 0.5f;
        controller.position = 0.375f;
        EngineHost.Run(0.04f);
        Assert.Equal("01234", typer.GetComponent<UILabel>().text);
        Assert.Equal(new[] { "abcd", "ef" }, first.labels.Select(l => l.text));
        Assert.All(second.labels, l => Assert.False(l.gameObject.activeSelf));
    }

    [Fact]
    public void MultiTextControllerPushesItsTextToEveryLabel()
    {
        Text[] texts = { Add<Text>("Name1"), Add<Text>("Name2") };
        MultiTextController multi = Add<MultiTextController>("Names");
        multi.texts = texts;
        multi.text = "Goal!";
        EngineHost.Frame();
        Assert.All(texts, t => Assert.Equal("Goal!", t.text));
    }

    [Fact]
    public void LogLabelShowsTheLastFortyLogLines()
    {
        UILabel label = Add<UILabel>("Log");
        label.gameObject.AddComponent<LogLabel>();
        // No frame runs after the logging, so the label text must change as each message is
        // logged.
        EngineHost.Frame();
        for (int i = 0; i < 45; i++)
            Debug.Log("line " + i);
        string[] lines = label.text.TrimEnd('\n').Split('\n');
        Assert.Equal(40, lines.Length);
        Assert.Equal("line 5", lines[0]);
        Assert.Equal("line 44", lines[39]);
        Debug.LogException(new System.Exception("Net torn"));
        // Exceptions reach the label too, ending with their message and a newline.
        Assert.EndsWith("Net torn\n", label.text);
    }

    [Fact]
    public void ProgressHidesTheBarAtZeroAndScalesItOtherwise()
    {
        Transform bar = new GameObject("Bar").transform;
        Progress progress = Add<Progress>("Progress");
        progress.progCont = bar;
        EngineHost.Frame();
        // At the default progress of 0 the bar must be switched off; at 0.5 it is on again and
        // scaled along x only.
        Assert.False(bar.gameObject.activeSelf);
        progress.progress = 0.5f;
        EngineHost.Frame();
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(0.5f, bar.localScale.x);
    }

    [Fact]
    public void CheerAudioPlaysItsClipsInTurnAndNoneWhenEmpty()
    {
        AudioSource source = Add<AudioSource>("Crowd");
        CheerAudio cheer = source.gameObject.AddComponent<CheerAudio>();
        cheer.cheerClips = new[] { AudioClip.Create("Cheer1"), AudioClip.Create("Cheer2") };
        for (int i = 0; i < 3; i++)
        {
            cheer.cheer = true;
            EngineHost.Frame();
        }
        cheer.cheerClips = new AudioClip[0];
        cheer.cheer = true;
        EngineHost.Frame();
        // Two clips over three cheers wrap round to the first; the empty list plays nothing, yet
        // the flag is still cleared.
        Assert.Equal(new[] { "Cheer1", "Cheer2", "Cheer1" }, source.played);
        Assert.False(cheer.cheer);
    }

    [Fact]
    public void UIViewportSetsItsCameraRectAndSizeFromTwoCorners()
    {
        // The main camera keeps the default orthographicSize 5 and sits at the origin, which is
        // what makes 1080 / (2 × 5) = 108 pixels per unit.
        Camera main = Add<Camera>("Main");
        main.tag = "MainCamera";
        Transform topLeft = new GameObject("TopLeft").transform;
        Transform bottomRight = new GameObject("BottomRight").transform;
        topLeft.position = new Vector3(-2, 2.5f, 0);
        bottomRight.position = new Vector3(2, -2.5f, 0);
        UIViewport viewport = Add<UIViewport>("Viewport");
        viewport.topLeft = topLeft;
        viewport.bottomRight = bottomRight;
        viewport.fullSize = 2;
        EngineHost.Frame();
        // Main maps 108 pixels to a unit around the screen centre (960, 540).
        Camera cam = viewport.GetComponent<Camera>();
        // From the corners: x = −2 × 108 + 960 = 744 and 744 / 1920 = 0.3875; width 4 × 108 = 432
        // and 432 / 1920 = 0.225; bottom y = −2.5 × 108 + 540 = 270 and 270 / 1080 = 0.25; height
        // 540 / 1080 = 0.5. Rounding to four places keeps float error out of the comparison.
        Assert.Equal(new[] { 0.3875f, 0.25f, 0.225f, 0.5f }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }.Select(v => Mathf.Round(v * 1e4f) / 1e4f));
        Assert.Equal(1f, cam.orthographicSize, 4);
    }

    [Fact]
    public void EnableCameraDepthInForwardTurnsOnTheDepthTexture()
    {
        EnableCameraDepthInForward depth = Add<EnableCameraDepthInForward>("Camera");
        // The camera came with the component, and a single frame switches its mode from the
        // default None to Depth.
        EngineHost.Frame();
        Assert.Equal(DepthTextureMode.Depth, depth.GetComponent<Camera>().depthTextureMode);
    }

    [Fact]
    public void DisableInactiveParticlesShowsTheRendererOnlyWhileParticlesLive()
    {
        ParticleSystem particles = Add<ParticleSystem>("Splash");
        ParticleSystemRenderer renderer = particles.gameObject.AddComponent<ParticleSystemRenderer>();
        particles.gameObject.AddComponent<DisableInactiveParticles>();
        // The renderer is already off before any frame runs, since no particle is alive yet.
        Assert.False(renderer.enabled);
        particles.duration = 0.1f;
        particles.Play();
        EngineHost.Frame();
        Assert.True(renderer.enabled);
        EngineHost.Run(0.2f);
        Assert.False(renderer.enabled);
    }

    [Fact]
    public void ReflectionProbeToolSavesTheProbeAsAPng()
    {
        ReflectionProbeTool tool = Add<ReflectionProbeTool>("Probe");
        EngineHost.Frame();
        // On Linux the backslash path is one file name in the base directory.
        string file = Path.Combine(Application.dataPath, Application.dataPath.Replace('/', '\\') + "\\HelperTestsCube_F.png");
        try
        {
            // The finally deletes the written file, so a failing run leaves nothing behind for the
            // next one.
            tool.SaveToCube("HelperTestsCube");
            // The first four bytes must be the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void PerfMonShowsTheAverageFps()
    {
        PerfMon perf = Add<PerfMon>("PerfMon");
        perf.infoText = Add<Text>("Info");
        // Frames of 0.02 seconds, the step the curve comment above counts in, average 1 / 0.02 =
        // 50 frames per second.
        EngineHost.Run(0.5f);
        Assert.Equal(50f.ToString("n2"), perf.infoText.text);
    }
}
