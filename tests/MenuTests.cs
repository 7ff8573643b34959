/*
 * These tests cover the menus, driven through GameRun scripts and checked against the show output
 * and component state: info, clubs, players, the player card, options and menu music. One test
 * reads the club data directly through WPData, without a game run. Options persist through
 * PlayerPrefs between two runs.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Evaluated on each access, so it never holds the menu of an earlier run.
    /// </summary>
    static MenuMain Menu => Game.Current.mainMenu;

    [Fact]
    public void MainMenuOpensInfoStepsBackReturnsToTheGameAndExitQuits()
    {
        // The info button logs an Open URL line; Escape from the clubs screen steps back to the
        // main menu title.
        string output = GameRun.Start("wait 7", "click InfoButton", "click Clubs", "wait 1", "key Escape", "wait 1", "show");
        Assert.Contains("Open URL: http://game-info.example/android_info.html", output);
        // Only the log after the clubs hide is searched, so an earlier MENU title cannot satisfy
        // the check. If "Hide:Clubs" is absent, IndexOf gives -1 and Substring throws, which fails
        // the test.
        Assert.Contains("Title: MENU", output.Substring(output.IndexOf("Hide:Clubs")));

        // Close on the main menu activates the level and removes every menu title from the output.
        output = GameRun.Run("click Close", "wait 2", "show");
        Assert.Contains("Activate level...", output);
        Assert.Contains("Level visible: true", output);
        Assert.DoesNotContain("Title:", output);
        Assert.False(Menu.gameObject.activeSelf);

        // Frames that step past the last tenth of a clip at once, as at a low frame rate.
        GameRun.Start("wait 7");
        // Set after the restart, so it applies to the fresh menu's animator.
        Menu.mainMenu.GetComponent<Animator>().speed = 7;
        Assert.Contains("Hide:Clubs", GameRun.Run("click Clubs", "wait 1", "key Escape", "wait 1"));

        // Exit logs the quit and sets EngineHost.QuitRequested.
        output = GameRun.Start("wait 7", "click Exit", "wait 1");
        Assert.Contains("Application quit...", output);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ClubsListPlayersInClubColoursSwapsAndGoesBack()
    {
        string output = GameRun.Start("wait 7", "click Clubs", "wait 1", "show");
        Assert.Contains("Title: TEAMS", output);
        // Club list items are numbered from 001 in data order, so the second club in the data is
        // item 002.
        Assert.Contains("ClubsList_Item_002/Label: Crveni Val", output);

        output = GameRun.Run("click Crveni Val", "wait 1", "show");
        Assert.Contains("ClubTitle: Crveni Val", output);
        Assert.Contains("PlayersList_Item_003/Label: Filip Zoric", output);
        // The selected club's colour, written as bytes over 255, tints every club colour sprite
        // and the first button's default colour. Hover gets the lighter colour, and the club logo
        // is hidden.
        var red = new Color(190 / 255f, 20 / 255f, 30 / 255f, 1);
        Assert.All(Menu.clubColorSprites, s => Assert.True(s.color == red));
        Assert.True(Menu.clubColorButtons[0].defaultColor == red);
        Assert.True(Menu.clubColorButtons[0].hover == new Color(240 / 255f, 110 / 255f, 110 / 255f, 1));
        Assert.False(Menu.clubLogoSprite.gameObject.activeSelf);

        // Clicking another club replaces the players list. Clicking the open club again removes
        // the list entirely.
        output = GameRun.Run("click Zlatna Luka", "wait 2", "show");
        Assert.Contains("ClubTitle: Zlatna Luka", output);
        Assert.Contains("PlayersList_Item_001/Label: Karlo Vidic", output);
        Assert.DoesNotContain("Filip Zoric", output);

        output = GameRun.Run("click Zlatna Luka", "wait 1", "show");
        Assert.DoesNotContain("PlayersList_Item", output);

        // After Close, reopening a club shows its player list from the first item again.
        output = GameRun.Run("click Morski Vuk", "wait 1", "click Close", "wait 1", "click Crveni Val", "wait 1", "show");
        Assert.Contains("PlayersList_Item_001/Label: Davor Rakic", output);

        // Two Close steps lead from the players list back to the main menu, and the clubs list is
        // gone.
        output = GameRun.Run("click Close", "wait 1", "click Close", "wait 1", "show");
        Assert.Contains("Title: MENU", output);
        Assert.DoesNotContain("ClubsList_Item", output);
    }

    [Fact]
    public void PlayerCardShowsLabelledRowsNextWrapsAndCloseReturns()
    {
        string output = GameRun.Start("wait 7", "click Clubs", "wait 1", "click Morski Vuk", "wait 1", "click Marin Kovac", "wait 1", "show");
        Assert.Equal("Marin Kovac", Menu.playerInfoMenuList.listTitleLabel.text);
        Assert.Contains("PlayerName: Marin Kovac", output);
        // The player's name becomes the card title rather than a row, so four props give three
        // rows, each with a Label and an Info line.
        Assert.Contains("PlayerInfoList_Item_001/Label: Position\nPlayerInfoList_Item_001/Info: Driver", output);
        Assert.Contains("PlayerInfoList_Item_003/Label: Height (cm)\nPlayerInfoList_Item_003/Info: 189", output);
        Assert.Equal(3, Menu.playerInfoMenuList.items.Count);

        // Next moves to the following player of the same club, and its born value is shown as
        // day.month.year without leading zeros.
        output = GameRun.Run("click Next", "wait 1", "show");
        Assert.Contains("PlayerName: Ivo Bralic", output);
        Assert.Contains("PlayerInfoList_Item_002/Label: Born\nPlayerInfoList_Item_002/Info: 7.3.1990", output);

        // Close returns to the players list, which still shows the club's fourth player.
        output = GameRun.Run("click Close", "wait 1", "show");
        Assert.Contains("PlayersList_Item_004/Label: Marin Kovac", output);
        Assert.DoesNotContain("PlayerName:", output);
    }

    [Fact]
    public void OptionsAreSavedAppliedOnReturnAndLoadedAtTheNextStart()
    {
        string output = GameRun.Start("wait 7", "click OptionsButton", "wait 1", "show");
        Assert.Contains("QualityLabel: High", output);
        Assert.True(Object.FindObjectsOfType<MenuOptions>().Single().soundToggle.value);

        // An unknown quality name logs "No item" and leaves quality 2 (High) unchanged.
        output = GameRun.Run("select Quality Nonsense", "show");
        Assert.Contains("No item Nonsense", output);
        Assert.Contains("QualityLabel: High", output);
        Assert.Contains("Options: quality 2, sound on", output);

        // Changes made in the options screen are held without saving until the screen is closed.
        output = GameRun.Run("select Quality Low", "toggle Sound", "show");
        Assert.Contains("QualityLabel: Low", output);
        Assert.Contains("Options: quality 0, sound off", output);
        Assert.DoesNotContain("Options Save...", output);

        // Close saves and applies the options. Quality 0 gives QualitySettings level 1, a texture
        // size of 3, simple water at 128, no goal cloth, no menu background and no menu music.
        output = GameRun.Run("click Close", "wait 3", "show");
        Assert.Contains("Options Save...", output);
        Assert.Contains("Options Changed...", output);
        Assert.Contains("Player Camera Texture: 1152, 648", output);
        Assert.Contains("Title: MENU", output);
        Assert.Equal(0, PlayerPrefs.GetInt("Quality", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled", -1));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(3, Game.Current.playerCamera.texSize);
        Assert.False(Object.FindObjectsOfType<AmplifyColorEffect>().Single().enabled);
        Assert.Equal(UnityStandardAssets.Water.Water.WaterMode.Simple, Game.currentLevel.water.waterMode);
        Assert.Equal(128, Game.currentLevel.water.textureSize);
        Assert.False(Game.currentLevel.goalCloth.enabled);
        Assert.False(Menu.menuBackRenderer.activeSelf);
        Assert.False(Game.Current.audio.menuAudio.isPlaying);

        // The next run logs Options Load and shows the saved quality 0 and sound off.
        output = GameRun.Start(true, "wait 7", "click OptionsButton", "wait 1", "show");
        Assert.Contains("Options Load...", output);
        Assert.Contains("Options: quality 0, sound off", output);
        Assert.Contains("QualityLabel: Low", output);
        Assert.False(Object.FindObjectsOfType<MenuOptions>().Single().soundToggle.value);
    }

    [Fact]
    public void MenuMusicPlaysAtTheMenuLevelAndStopsAtZero()
    {
        GameRun.Start("wait 7");
        GameAudio audio = Game.Current.audio;
        // On startup the menu music plays at volume 1.
        Assert.True(audio.menuAudio.isPlaying);
        Assert.Equal(1f, audio.menuAudio.volume);
        Assert.Contains("MenuMusic", audio.menuAudio.played);

        // One second after Game is clicked, menuLevel is between 0.3 and 0.7, and the music volume
        // follows it within 0.05.
        GameRun.Run("click Game", "wait 1");
        Assert.True(audio.menuAudio.isPlaying);
        Assert.InRange(audio.menuLevel, 0.3f, 0.7f);
        Assert.Equal(audio.menuLevel, audio.menuAudio.volume, 0.05f);

        // After 2 more seconds menuLevel reaches 0 and the music stops.
        GameRun.Run("wait 2");
        Assert.Equal(0f, audio.menuLevel);
        Assert.False(audio.menuAudio.isPlaying);
    }

    [Fact]
    public void DataRulesColoursPlayersLanguageLabelsAndLookups()
    {
        var data = new WPData();
        // Clubs keep their data order, and player prop keys keep theirs. FindClub and FindPlayer
        // return null for unknown names. GetLangString falls back to the key itself ("weight")
        // when no translation exists.
        data.ReadXml("wp_data");
        Assert.Equal(new[] { "Morski Vuk", "Crveni Val", "Zlatna Luka" }, data.clubs.Select(c => c.props["name"]));
        WPData.Club club = data.FindClub("Morski Vuk");
        Assert.True(club.color == new Color(0, 70 / 255f, 160 / 255f, 1));
        Assert.True(club.colorLight == new Color(90 / 255f, 150 / 255f, 230 / 255f, 1));
        Assert.Equal(new[] { "name", "position", "born", "height" }, club.players[0].props.Keys);
        Assert.Equal("1990-03-07", data.FindPlayer(club, "Ivo Bralic").props["born"]);
        Assert.Equal(4, club.players.Count);
        Assert.Null(data.FindClub("Nobody"));
        Assert.Null(data.FindPlayer(club, "Nobody"));
        Assert.Equal("en", data.currentLanguage);
        Assert.Equal("Born", data.GetLangString("born"));
        Assert.Equal("weight", data.GetLangString("weight"));
    }

    [Fact]
    public void DateRowsShowValidDatesAsDayMonthYearAndOtherValuesUnchanged()
    {
        // Opening a player card first sets selClub, so a player appended to that club is reached
        // by a single Next.
        GameRun.Start("wait 7", "click Clubs", "wait 1", "click Morski Vuk", "wait 1", "click Marin Kovac", "wait 1");
        var player = new WPData.Player();
        player.props = new Dictionary<string, string> { { "name", "New Player" }, { "born", "1899-05-01" }, { "joined", "2001-02-03" }, { "note", "left" } };
        Menu.selClub.players.Add(player);

        string output = GameRun.Run("click Next", "wait 1", "show");
        Assert.Contains("PlayerName: New Player", output);
        // The translated "Born" label is used, but "1899-05-01" is printed as stored, while
        // "2001-02-03" becomes 3.2.2001. Keys without a language string, such as joined and note,
        // label their rows with the key itself.
        Assert.Contains("Label: Born\nPlayerInfoList_Item_001/Info: 1899-05-01", output);
        Assert.Contains("Label: joined\nPlayerInfoList_Item_002/Info: 3.2.2001", output);
        Assert.Contains("Label: note\nPlayerInfoList_Item_003/Info: left", output);
    }
}
