/*
 * Each test starts afresh from the menu through Game.Start, drives the example with text commands
 * such as press, click, hover, key and wait, then checks the scene's tiles and realms, the UI
 * objects that Player holds, and what the commands printed. The tests share static game state:
 * GameManager.instance, Player and the scene manager. That is why every test begins with
 * Game.Start rather than carrying on from another, and why the assembly turns off parallel test
 * runs. Game.StepZero is the one shared script of moves, reused by the tests that need step 0 won.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a player's job, through the example's scenes and commands.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartGameBuildsStepZeroWithARowPerRealm()
    {
        // The first step's map is 4 by 4, hence 16 tiles. Each tile must carry the base level's
        // type and show the sprite named after that type's bloc. Only the two realms of step 0 get
        // a row, and the menu is hidden once the game is running.
        Game.Start("press Start", "wait 2");

        Dictionary<Vector2Int, int> level = Player.data.levels[0].GetBaseLevel(0);
        Assert.Equal(16, Game.Scene.blocs.Count);
        foreach (KeyValuePair<Vector2Int, BlocBehaviour> tile in Game.Scene.blocs)
        {
            Assert.Equal(level[tile.Key], tile.Value.blocType);
            Assert.Equal(Player.data.blocScriptablesList[level[tile.Key]].blocName, tile.Value.GetComponent<SpriteRenderer>().sprite.name);
        }
        Assert.Equal(new[] { "Citrouille", "Navet" }, Game.Rows());
        Assert.False(Player.mainMenu.activeSelf);
    }

    [Fact]
    public void TutorialShowsEveryLineThenClosesWithoutPopup()
    {
        Game.Start("press Tutorial", "wait 2");
        TextMeshProUGUI text = Player.tutorial.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        Assert.EndsWith("by extend their frontiers.", text.text);

        // Nine more Next presses reach the neighbour line, and the tenth closes the tutorial, so
        // the hover that follows finds no popup to open.
        for (int i = 0; i < 9; i++)
        {
            Game.Run("press Next", "wait 1");
        }
        Assert.Equal("But now, you'll have to handle a neighbour too...", text.text);
        Game.Run("press Next", "wait 1", "hover 2 1");

        Assert.False(Player.tutorial.activeSelf);
        Assert.False(Player.popup.activeSelf);
    }

    [Fact]
    public void HoverShowsTheTilePopupAndPlaysItsSound()
    {
        Game.Start("press Start", "wait 2", "hover 2 0");

        // The popup always has six line objects, and only the active ones are compared, so a
        // Forest tile shows three lines and hides the other three.
        IEnumerable<GameObject> lines = Enumerable.Range(0, 6).Select(i => Player.popup.transform.GetChild(i).gameObject);
        Assert.Equal(new[] { "Forest", "+1 Power", "+2 Goods" }, lines.Where(line => line.activeSelf).Select(line => line.GetComponent<TextMeshProUGUI>().text));
        AudioSource sound = Game.Tile(2, 0).GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Equal("Forest ambient", sound.clip.name);

        // Hovering away and back to the same tile within a second must leave its ambient source
        // still playing.
        Game.Run("hover 3 3", "wait 0.1", "hover 2 0", "wait 1");
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void ClickingACastleSelectsItsRealm()
    {
        Game.Start("press Start", "wait 2", "click 1 1", "wait 1.5");

        Assert.Equal("Citrouille", Game.Realms.selectedRealm.realmName);
        // The selected realm's row is opaque, while the other is dimmed to alpha 170/255, compared
        // to three places because the division is not exact in float.
        Assert.Equal(1f, Player.realmsList.Find("Citrouille").GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.Equal(170 / 255f, Player.realmsList.Find("Navet").GetComponent<UnityEngine.UI.Image>().color.a, 3);
        Game.AssertColor(Player.data.citrouilleColor, Camera.main.backgroundColor);

        // Raising the select event directly, with a realm that has no row yet, still selects it,
        // so selection does not depend on a click.
        GameManager.instance.events.TriggerEvent(JAEvents.OnSelectRealm, "Poireau");
        Assert.Equal("Poireau", Game.Realms.selectedRealm.realmName);
    }

    [Fact]
    public void ClickingAnEdgeNeighbourAddsItAndADiagonalIsRefused()
    {
        Game.Start("press Start", "wait 2", "click 1 1");
        // With the castle at 1 1, cell 0 0 touches it only at a corner and is refused, while 1 0
        // shares an edge and is added. So the realm holds two tiles in click order, and the add
        // tile sound is printed exactly once.
        string output = Game.Run("click 0 0", "click 1 0");

        RealmData realm = Game.Realm("Citrouille");
        Assert.Equal(new[] { 1001, 1 }, realm.tiles);
        Assert.Equal((2, 2), (realm.power, realm.food));
        Assert.Equal(2, Game.Bar(Player.realmsList, "Citrouille", "Food").value);
        Assert.Equal(2, Game.Bar(Player.progressionList, "Citrouille").value);
        Mesh frontier = Object.FindObjectOfType<FrontierDrawer>().transform.GetChild(0).GetComponent<MeshFilter>().mesh;
        Game.AssertColor(Player.data.citrouilleSelectColor, frontier.colors[0]);
        Assert.Equal(8, frontier.vertices.Length);
        Assert.Single(output.Split('\n'), line => line == "AudioSource.PlayOneShot: add tile");
        Assert.Contains("ParticleSystem.Play: bloc1/CitrouilleParticles", output);

        // A further click replaces the first frontier, and the old mesh counts as destroyed. == is
        // used because Object's operator treats a destroyed object as null, while Assert.Null
        // looks only at the reference.
        Game.Run("click 2 1");
        Assert.True(frontier == null);
    }

    [Fact]
    public void RightClickTakesATileBackAndHidesNextLevel()
    {
        Game.Start("press Start", "wait 2");
        // Playing StepZero meets every goal of step 0, which brings up the NextLevel button.
        Game.Run(Game.StepZero);
        Assert.True(Player.nextLevel.activeSelf);

        // Taking back 2 3 leaves Navet its castle cell and 3 2 at power 2 and food 0, so the goal
        // is no longer met and NextLevel hides again.
        Game.Run("rclick 2 3");

        Assert.Equal(new[] { 2002, 2003 }, Game.Realm("Navet").tiles);
        Assert.Equal((2, 0), (Game.Realm("Navet").power, Game.Realm("Navet").food));
        Assert.False(Player.nextLevel.activeSelf);
    }

    [Fact]
    public void NextLevelGrowsTheMapAndRetypesBlankCells()
    {
        Game.Start("press Start", "wait 2");
        Game.Run(Game.StepZero);
        // The next step grows the map from 4 by 4 to 6 by 6, adds a third realm row and retypes
        // the blank cell at 0 0 as Lake.
        string output = Game.Run("press NextLevel", "wait 3");

        Assert.Equal(36, Game.Scene.blocs.Count);
        Assert.Equal("Lake", Game.Tile(0, 0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { "Citrouille", "Navet", "Poireau" }, Game.Rows());
        Assert.Contains("AudioSource.PlayOneShot: level up", output);
        Assert.Equal(24, Camera.main.orthographicSize, 3);
        Assert.False(Player.nextLevel.activeSelf);
    }

    [Fact]
    public void TheMainGameEndsOnTheWinScreen()
    {
        Game.Start("press Start", "wait 2");
        Game.Run(Game.StepZero);
        // Each line meets one step's goals and then moves on, so the third NextLevel press, after
        // the last step, is the one that must show the win screen.
        Game.Run("press NextLevel", "wait 3", "click 1 1", "click 0 2", "click 2 2", "click 3 3", "click 3 0", "click 4 0", "click 3 1", "click 5 0");
        Game.Run("press NextLevel", "wait 3", "click 1 1", "click 0 0", "click 0 3", "click 2 2", "click 3 4", "click 2 4", "click 3 0", "click 2 1", "click 5 1");
        Assert.False(Player.winScreen.activeSelf);

        Game.Run("press NextLevel");

        Assert.True(Player.winScreen.activeSelf);
    }

    [Fact]
    public void TheTutorialEndsBackOnTheMenu()
    {
        // The tutorial has two steps; finishing the second sends the player back to the menu with
        // no game scene left.
        Game.Start("press Tutorial", "wait 2", "click 1 1", "click 1 0", "click 0 1", "click 2 1", "press NextLevel", "wait 3");
        Game.Run("click 3 3", "click 2 3", "click 3 2", "press NextLevel");

        Assert.True(Player.mainMenu.activeSelf);
        Assert.Null(Object.FindObjectOfType<SceneController>());
    }

    [Fact]
    public void EscapeGoesBackToTheMenuFromAGameAndFromTheMenu()
    {
        Game.Start("press Start", "wait 2", "key Escape");

        Assert.True(Player.mainMenu.activeSelf);
        Assert.False(Player.gameCanvas.activeSelf);
        Assert.Null(Object.FindObjectOfType<SceneController>());

        // After a wait, Escape pressed on the menu itself must keep the menu up and play music1
        // again.
        Game.Run("wait 1");
        string output = Game.Run("key Escape", "wait 1");

        Assert.True(Player.mainMenu.activeSelf);
        Assert.Contains("AudioSource.Play: music1", output);

        // A new game after going back starts with fresh progression bars at 1 and no row selected.
        Game.Run("press Start", "wait 2");

        Assert.Equal(2, Player.progressionList.childCount);
        Assert.Equal(new[] { 1f, 1f }, new[] { "Citrouille", "Navet" }.Select(realm => Game.Bar(Player.progressionList, realm).value));
        Assert.Equal(170 / 255f, Player.realmsList.Find("Citrouille").GetComponent<UnityEngine.UI.Image>().color.a, 3);
    }

    [Fact]
    public void CreditsOnAndOffSwitchTheMusic()
    {
        Game.Start("wait 1", "press Credits", "wait 1");
        AudioSource music = GameManager.instance.GetComponent<AudioSource>();
        Assert.Equal("music2", music.clip.name);

        Game.Run("press Close", "wait 1");

        Assert.Equal("music1", music.clip.name);
    }

    [Fact]
    public void WebsiteAndLinkOpenTheirUrls()
    {
        // No wait comes before the first press, so the menu's buttons must respond as soon as the
        // game starts.
        string output = Game.Start("press Website", "press Credits", "press Link");

        Assert.Contains("Application.OpenURL: " + Player.WebsiteUrl, output);
        Assert.Contains("Application.OpenURL: " + Player.CreditsUrl, output);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Game.Start("press Quit");

        Assert.True(Application.quitRequested);
    }
}
