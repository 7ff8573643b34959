/*
 * Starts the game and steps 100 engine frames, recording each change in the value of the single
 * Progress object. It then checks the captured log, that no Splash object remains, and the club
 * names in the main menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void SplashLoadsMainAndLevelThenShowsTheMenuWithTheClubs()
    {
        GameRun.Start();
        var steps = new List<float>();
        Progress progress = Object.FindObjectsOfType<Progress>().Single();
        string output = GameRun.Capture(() =>
        {
            for (int i = 0; i < 100; i++)
            {
                EngineHost.Frame();
                // Only changes in value are recorded, so many frames at one value collapse into
                // one step and the expected 0, 0.5, 1 does not depend on the frame count.
                if (steps.Count == 0 || steps[steps.Count - 1] != progress.progress)
                    steps.Add(progress.progress);
            }
        });
        Assert.Equal(new[] { 0f, 0.5f, 1f }, steps);

        output += GameRun.Run("wait 6", "show");
        Assert.Contains("Load Main Async...", output);
        Assert.Contains("Options Load...", output);
        Assert.Contains("Splash Finished", output);
        Assert.Contains("Title: MENU", output);
        Assert.Empty(Object.FindObjectsOfType<Splash>());
        Assert.Equal(new[] { "Morski Vuk", "Crveni Val", "Zlatna Luka" }, Game.Current.mainMenu.clubsMenuList.items.Select(i => i.text));
    }
}
