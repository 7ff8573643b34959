/*
 * These are unit tests of PlayerTouch's swipe analysis: cut detection, angles, angle differences
 * and lookup by position. Swipe feeds one sample per engine frame and then calls UpdatePositions
 * before any query. A final check runs the game to confirm that a single tap does not shoot.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTouchTests
{
    // One sample a frame along the given points.
    static PlayerTouch Swipe(IEnumerable<Vector2> points)
    {
        // Resetting the engine host gives each swipe the same frame times from the start.
        EngineHost.Reset();
        var pt = new PlayerTouch();
        foreach (Vector2 p in points)
        {
            EngineHost.Frame();
            pt.Update(p);
        }
        // Positions must be updated after all the samples are fed and before FindCutIndex,
        // GetIndexAtPos or Evaluate.
        pt.UpdatePositions();
        return pt;
    }

    static IEnumerable<Vector2> Line(Vector2 from, Vector2 to, int steps)
    {
        // Yields steps + 1 points, both ends included; for example, 20 steps gives 21 points.
        for (int i = 0; i <= steps; i++)
            yield return Vector2.Lerp(from, to, i / (float)steps);
    }

    [Fact]
    public void AStraightSwipeHasNoCutAndASharpLateBendIsCutThere()
    {
        PlayerTouch straight = Swipe(Line(new Vector2(960, 200), new Vector2(960, 800), 20));
        Assert.Equal(-1, straight.FindCutIndex());

        // Twenty-one vertical points, then a jump to x 990 and eight horizontal points, with the
        // corner at index 20. The cut is expected at 17 to 21.
        var bent = new List<Vector2>(Line(new Vector2(960, 200), new Vector2(960, 800), 20));
        bent.AddRange(Line(new Vector2(990, 800), new Vector2(1200, 800), 7));
        int cut = Swipe(bent).FindCutIndex();
        Assert.InRange(cut, 17, 21);
    }

    [Fact]
    public void AnglesAreMeasuredAgainstRightAndDiffsTakeTheShortWayAcrossZero()
    {
        var pt = new PlayerTouch();
        // Upward (+y) gives 270, downward gives 90 and +x gives 180. Differences take the shorter
        // way across 0, with 350 to 10 giving +20 and 10 to 350 giving -20.
        Assert.Equal(270f, pt.GetAngle(new Vector2(0, 0), new Vector2(0, 10)));
        Assert.Equal(90f, pt.GetAngle(new Vector2(0, 10), new Vector2(0, 0)));
        Assert.Equal(180f, pt.GetAngle(new Vector2(0, 0), new Vector2(10, 0)));
        Assert.Equal(20f, pt.GetAngleDiff(350, 10));
        Assert.Equal(-20f, pt.GetAngleDiff(10, 350));
        Assert.Equal(60f, pt.GetAngleDiff(100, 40));
    }

    [Fact]
    public void EvaluateAndGetIndexAtPosCoverStartInsideAndEnd()
    {
        PlayerTouch pt = Swipe(Line(new Vector2(0, 0), new Vector2(0, 100), 10));
        // With 11 samples, positions below 0 or above 1 clamp to the first and last index.
        // Position 0.5 maps to index 4 and evaluates to y 45, not to the midpoint of 50.
        Assert.Equal(0, pt.GetIndexAtPos(0));
        Assert.Equal(0, pt.GetIndexAtPos(-1));
        Assert.Equal(4, pt.GetIndexAtPos(0.5f));
        Assert.Equal(10, pt.GetIndexAtPos(1));
        Assert.Equal(10, pt.GetIndexAtPos(2));
        Assert.Equal(new Vector2(0, 0), pt.Evaluate(0).pos);
        Assert.True(new Vector2(0, 45) == pt.Evaluate(0.5f).pos);
        Assert.Equal(new Vector2(0, 100), pt.Evaluate(1).pos);
    }

    [Fact]
    public void TooFewSamplesDoNothing()
    {
        // With a single sample, the index is 0, Evaluate returns the zero vector and the angle
        // difference is 0.
        PlayerTouch pt = Swipe(new[] { new Vector2(5, 5) });
        Assert.Equal(0, pt.GetIndexAtPos(0.5f));
        Assert.Equal(Vector2.zero, pt.Evaluate(1).pos);
        Assert.Equal(0, pt.ComputeAngleDiff(1));

        GameRun.Start("wait 7", "click Game", "wait 6");
        // A tap logs no shoot angle, and the player can still shoot afterwards.
        string o = GameRun.Run("tap 960 500", "wait 1");
        Assert.DoesNotContain("Shoot Angle", o);
        Assert.True(Game.currentLevel.player.canShoot);
    }
}
