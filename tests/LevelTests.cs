/*
 * These tests drive a full game run through GameRun scripts of commands (wait, click, swipe, key,
 * tap, show). They check both the logged output and the live state of the level, ball, keeper,
 * menu and player camera. InLevel is the common entry point: it starts a fresh run and returns the
 * level once the intro is over, and each test then continues from that state with GameRun.Run. The
 * three swipe constants are screen paths of three points each and are reused across the tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// A vertical swipe of 600 pixels at x 960. It is expected to give angle 270, direction (0, 1)
    /// and length 0.40, and it aims straight at the keeper, who defends it.
    /// </summary>
    const string Straight = "swipe 960 200 960 500 960 800";
    /// <summary>
    /// Drifts 840 pixels right while rising only 200. The tests expect length 0.58 and speed 1.72
    /// from it, and expect it to miss the goal.
    /// </summary>
    const string Side = "swipe 960 200 1400 300 1800 400";
    /// <summary>
    /// A small rightward drift. The goal tests rely on this path reaching the goal within 1.5
    /// seconds.
    /// </summary>
    const string Corner = "swipe 960 200 1030 550 1100 900";

    /// <summary>
    /// Waits 7 seconds for startup, clicks Game, then waits 6 seconds for the intro. The visibility
    /// assert makes a level that never appeared fail here rather than in a later, less clear check.
    /// </summary>
    static Level InLevel()
    {
        string o = GameRun.Start("wait 7", "click Game", "wait 6");
        Assert.Contains("Level visible: true", o);
        return Game.currentLevel;
    }

    /// <summary>
    /// Copies the clip names recorded by the object's AudioSource into an array, so later playback
    /// cannot change the list being asserted.
    /// </summary>
    static string[] Played(Component c)
    {
        return c.GetComponent<AudioSource>().played.ToArray();
    }

    [Fact]
    public void GameEntersTheLevelAndTheIntroEndsWithTheBallInTheHand()
    {
        Level level = InLevel();
        Assert.True(level.gameObject.activeSelf);
        Assert.False(Game.Current.mainMenu.gameObject.activeSelf);
        Assert.False(level.isBussy);
        Assert.True(level.player.ball.isKinematic);
        Assert.Equal(level.player.handBone.position, level.player.ball.position);
        Assert.Equal(level.player.camTarget, Game.Current.playerCamera.GetComponent<LookAtObject>().targetObject);
        Assert.Equal(Game.Current.playerCamera.GetComponent<Camera>(), level.water.camera);
        // An x offset of 0.1 with the hand turned 90 degrees about y should put the ball at the
        // hand plus (0, 0, -0.1). Rotating (0.1, 0, 0) by Euler(0, 90, 0) gives exactly that, so
        // the offset is applied in the hand's rotated frame.
        level.player.positionAdjust = new Vector3(0.1f, 0, 0);
        level.player.handBone.localRotation = Quaternion.Euler(0, 90, 0);
        GameRun.Run("wait 0.1");
        Assert.True(level.player.handBone.position + new Vector3(0, 0, -0.1f) == level.player.ball.position);
        Assert.True(level.player.ball.GetComponent<Ball>().splash.isPlaying);
    }

    [Fact]
    public void ASwipeIsAnalysedIntoAThrowAndAShortOneDoesNotThrow()
    {
        Level level = InLevel();
        // A 100-pixel swipe (y 200 to 300) is too short, so no throw is logged.
        Assert.DoesNotContain("Player Shoot", GameRun.Run("swipe 960 200 960 300", "wait 1"));

        string o = GameRun.Run(Straight, "wait 0.3");
        Assert.Contains("Shoot Angle: 270.00, Direction: (0.00, 1.00), Length: 0.40", o);
        Assert.Contains("After Angle: 0.00", o);
        Assert.Contains("Ball Release", o);
        Assert.False(level.player.ball.isKinematic);
        Assert.True(level.player.ball.velocity.z > 5);

        // Waiting 4 seconds lets the previous throw finish and the ball return before the side
        // swipe.
        o = GameRun.Run("wait 4", Side);
        // The after-curve is swapped in after the swipe but before the flight is sampled. It falls
        // from 1 to 0, so a sideways bend is still applied.
        level.player.afterCurveX = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        o += GameRun.Run("wait 0.3");
        Assert.Contains("Player Shoot", o);
        Assert.Contains("Length: 0.58, Speed: 1.72", o);
        // The x velocity is sampled, then sampled again 0.1 seconds later; the two values must
        // differ while the bend acts.
        float bendVelocity = level.player.ball.velocity.x;
        GameRun.Run("wait 0.1");
        Assert.NotEqual(bendVelocity, level.player.ball.velocity.x);
        Assert.DoesNotContain("After Angle: 0.00", o);
        Assert.Contains("Torque:", o);
        Assert.NotEqual(Vector3.zero, level.player.ball.angularVelocity);
    }

    [Fact]
    public void AGoalScoresForThePlayerAndAMissForTheKeeper()
    {
        Level level = InLevel();
        // One and a half seconds after the corner shot the ball has hit the goal, and show prints
        // the score as player : keeper.
        string o = GameRun.Run(Corner, "wait 1.5", "show");
        Assert.Contains("Goal collision: Ball", o);
        Assert.Contains("Score: 1 : 0", o);
        Assert.True(level.goalAnimator.gameObject.activeSelf);
        // isBussy stays true during the goal sequence and is clear again within 2 seconds, after
        // which shooting is accepted again.
        Assert.True(level.isBussy);
        GameRun.Run("wait 2");
        Assert.False(level.isBussy);
        Assert.Contains("Goal", Played(level.levelAudio));

        // The miss is not counted 2.5 seconds after the side shot. It only counts after the
        // further second, when the score reads 1 : 1.
        o = GameRun.Run("wait 2", Side, "wait 2.5");
        Assert.DoesNotContain("Goal collision", o);
        Assert.Equal(0, level.scoreKeeper);
        o = GameRun.Run("wait 1", "show");
        Assert.Contains("Score: 1 : 1", o);
        Assert.Contains("Miss", Played(level.levelAudio));
        Assert.Contains("Whistle", Played(level.levelAudio.whissleSource));
        // After the miss the ball is back at the hand and kinematic, ready for the next throw.
        Assert.True(level.player.ball.isKinematic);
        Assert.Equal(level.player.handBone.position, level.player.ball.position);
    }

    [Fact]
    public void AShotAtTheKeeperIsSavedByTheHandsAndScoresForTheKeeper()
    {
        Level level = InLevel();
        Ball ball = level.player.ball.GetComponent<Ball>();
        // A straight shot triggers the keeper's defence; collided and keeperHit are both set on
        // the ball.
        string o = GameRun.Run(Straight, "wait 1.5");
        Assert.Contains("Do Defend...", o);
        Assert.True(ball.collided);
        Assert.True(ball.keeperHit);
        o += GameRun.Run("wait 2", "show");
        Assert.DoesNotContain("Goal collision", o);
        Assert.Contains("Score: 0 : 1", o);
        Assert.Contains("Miss", Played(level.levelAudio));
    }

    [Fact]
    public void TheKeeperReachesForANearBallDivesAndResetsOnR()
    {
        Level level = InLevel();
        Keeper keeper = level.keeper;
        // The start position of the hand target is kept so the reset on R can be compared with it.
        Vector3 handStart = keeper.rightHandTarget.transform.position;
        string o = GameRun.Run(Straight, "wait 1.2");
        Assert.Contains("Do Defend...", o);
        Assert.True(keeper.isDefending);
        // During the reach, animator layer 1 carries weight and at least one of the DefX and DefY
        // parameters is non-zero.
        Assert.True(keeper.playerAnimator.GetLayerWeight(1) > 0);
        Assert.True(keeper.playerAnimator.GetFloat("DefY") != 0 || keeper.playerAnimator.GetFloat("DefX") != 0);
        Assert.NotEqual(handStart, keeper.rightHandTarget.transform.position);

        // Waiting 3 seconds lets the dive play out; R then clears isDefending, re-enables
        // canDefend and restores the hand target at once.
        GameRun.Run("wait 3", "key R");
        Assert.False(keeper.isDefending);
        Assert.True(keeper.canDefend);
        Assert.Equal(handStart, keeper.rightHandTarget.transform.position);
        // The layer weight reaches 0 only after a further frame, not in the reset step itself.
        GameRun.Run("wait 0.1");
        Assert.Equal(0, keeper.playerAnimator.GetLayerWeight(1));
    }

    [Fact]
    public void AtTwentyTheEndWidgetShowsAndDaljeStartsAgain()
    {
        Level level = InLevel();
        // Presetting 19 : 7 means one goal reaches 20. EndScore pads the keeper's count to two
        // digits, which gives "20 : 07".
        level.scorePlayer = 19;
        level.scoreKeeper = 7;
        string o = GameRun.Run(Corner, "wait 1.5", "show");
        Assert.Contains("EndScore: 20 : 07", o);
        Assert.True(Game.Current.scoreWidget.gameObject.activeSelf);
        // While the end widget is shown, a swipe does not shoot.
        Assert.DoesNotContain("Player Shoot", GameRun.Run("wait 3", Straight, "wait 1"));

        // Dijeli shares the final score and Dalje resets it to 0 : 0 and hides the widget, after
        // which a straight swipe shoots again.
        o = GameRun.Run("click Dijeli", "click Dalje", "show");
        Assert.Contains("Share: http://studio.example/android_talsavel.html | TALSAVEL Polo Rezultat 20:7 | TALSAVEL Polo Rezultat 20:7 | http://studio.example/imgs/1891/1/s04.png", o);
        Assert.Contains("Score: 0 : 0", o);
        Assert.False(Game.Current.scoreWidget.gameObject.activeSelf);
        Assert.Contains("Player Shoot", GameRun.Run(Straight, "wait 1"));
    }

    [Fact]
    public void FSharesTheScore()
    {
        InLevel();
        // F shares the current 1 : 0 score. The test reads the share text recorded in FB.LastShare
        // and expects the same text in the log.
        string o = GameRun.Run(Corner, "wait 1.5", "key F");
        Assert.Equal("Share: http://studio.example/android_talsavel.html | TALSAVEL Polo Rezultat 1:0 | TALSAVEL Polo Rezultat 1:0 | http://studio.example/imgs/1891/1/s04.png", Facebook.Unity.FB.LastShare);
        Assert.Contains(Facebook.Unity.FB.LastShare, o);
    }

    [Fact]
    public void TheMenuOpensOverTheLevelAndMReturnsToTheGame()
    {
        Level level = InLevel();
        // M opens the menu over the level. The level object is deactivated, shooting is blocked
        // and the level audio volume drops to 0.
        string o = GameRun.Run("key M", "wait 2", "show");
        Assert.Contains("Level visible: false", o);
        Assert.Contains("Title: MENU", o);
        Assert.All(Game.Current.mainMenu.clubsMenuList.items, i => Assert.True(i.widget != null));
        Assert.False(level.gameObject.activeSelf);
        Assert.False(level.player.canShoot);
        Assert.Equal(0, level.levelAudio.volume);

        // A second M brings the level back with 6 seconds for activation, restores the audio
        // volume to 1, and lets a swipe shoot.
        o = GameRun.Run("key M", "wait 6");
        Assert.Contains("Activate level...", o);
        Assert.True(level.gameObject.activeSelf);
        Assert.False(Game.Current.mainMenu.gameObject.activeSelf);
        Assert.Equal(1, level.levelAudio.volume);
        Assert.Contains("Player Shoot", GameRun.Run(Straight, "wait 4"));

        // A tap at x 1700 leaves the menu closed, while a tap at x 100 opens it and deactivates
        // the level.
        GameRun.Run("tap 1700 1000", "wait 1");
        Assert.False(Game.Current.mainMenu.gameObject.activeSelf);
        GameRun.Run("tap 100 1000", "wait 2");
        Assert.True(Game.Current.mainMenu.gameObject.activeSelf);
        Assert.False(level.gameObject.activeSelf);
    }

    [Fact]
    public void ThePlayerCameraSizesItsTexturesCrossFadesAndSwapsTheLut()
    {
        PlayerCamera camera = null;
        // Startup alone, before Game is clicked, already sizes the render texture: 1728 by 968
        // with 2x antialiasing at the default quality.
        GameRun.Start("wait 7");
        camera = Game.Current.playerCamera;
        Assert.Equal(new[] { 1728, 968 }, new[] { camera.rendTex.width, camera.rendTex.height });
        Assert.Equal(2, camera.rendTex.antiAliasing);

        GameRun.Run("click Game", "wait 6");
        // Inside the level, menuLevel is 0, the draw material's _Level is 1, the menu material's
        // is 0, and the level LUT is in use.
        Assert.Equal(0, camera.menuLevel);
        Assert.Equal(1, camera.drawMaterial.GetFloat("_Level"));
        Assert.Equal(0, camera.menuMaterial.GetFloat("_Level"));
        Assert.Equal(camera.levelLUT, camera.colEff.LutTexture);
        Assert.Equal(camera.rendTex, camera.GetComponent<Camera>().targetTexture);

        // OptionsSave applies at once, with no frame in between: quality 0 gives 1152 by 648
        // without antialiasing and turns the colour effect off.
        Game.Current.optQuality = 0;
        Game.Current.OptionsSave();
        Assert.Equal(new[] { 1152, 648 }, new[] { camera.rendTex.width, camera.rendTex.height });
        Assert.Equal(1, camera.rendTex.antiAliasing);
        Assert.False(camera.colEff.enabled);
        // Opening the menu switches the colour effect to the menu LUT.
        GameRun.Run("key M", "wait 2");
        Assert.Equal(camera.menuLUT, camera.colEff.LutTexture);

        LevelUICamera ui = Game.Current.levelUICamera;
        // UpdateTexture enables the UI camera for one render, and it is off again 0.1 seconds
        // later, with the level UI panel disabled.
        ui.UpdateTexture();
        Assert.True(ui.cam.enabled);
        GameRun.Run("wait 0.1");
        Assert.False(ui.cam.enabled);
        Assert.False(Game.Current.levelUI.GetComponent<UIPanel>().enabled);
    }
}
