using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example program joins it, through its own setup and commands.
/// </summary>
static class Game
{
    /// <summary>
    /// The moves that meet every goal of the main game's step 0.
    /// </summary>
    public static readonly string[] StepZero = { "click 1 1", "click 1 0", "click 0 1", "click 2 2", "click 3 2", "click 2 3" };

    /// <summary>
    /// Starts afresh from the menu, runs the commands and gives what they printed.
    /// </summary>
    public static string Start(params string[] commands)
    {
        Player.Start(Path.Combine(AppContext.BaseDirectory, "Data"));
        return Run(commands);
    }

    /// <summary>
    /// Starts a main game whose steps are these maps, with no goals.
    /// </summary>
    public static void StartLevel(params string[] maps)
    {
        Start();
        LevelScriptable level = Player.data.levels[0];
        level.levelTab = maps.Select(map => new TextAsset(map)).ToArray();
        level.levelAdd = maps.Select((map, i) => Size(map) - (i == 0 ? 0 : Size(maps[i - 1]))).ToArray();
        level.levelGoals = maps.Select(map => new Goals()).ToArray();
        Run("press Start", "wait 2");
    }

    static int Size(string map)
    {
        return map.Split('\n').Length;
    }

    public static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands)
            {
                Player.Run(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static SceneController Scene
    {
        get { return GameManager.instance.activeScene; }
    }

    public static RealmController Realms
    {
        get { return Scene.GetComponent<RealmController>(); }
    }

    public static RealmData Realm(string name)
    {
        return Realms.realmsList.Single(realm => realm.realmName == name);
    }

    public static string[] Rows()
    {
        return Enumerable.Range(0, Player.realmsList.childCount).Select(i => Player.realmsList.GetChild(i).name).ToArray();
    }

    public static Slider Bar(Transform list, string realm, string resource = null)
    {
        Transform row = list.Find(realm);
        return (resource == null ? row : row.Find(resource)).GetComponent<Slider>();
    }

    public static BlocBehaviour Tile(int x, int y)
    {
        return Scene.blocs[new Vector2Int(x, y)];
    }

    /// <summary>
    /// The map's tile types, a row a y: "9,10|1,4".
    /// </summary>
    public static string Types()
    {
        int size = Scene.blocs.Keys.Max(cell => cell.x) + 1;
        return string.Join("|", Enumerable.Range(0, size).Select(y => string.Join(",", Enumerable.Range(0, size).Select(x => Tile(x, y).blocType))));
    }

    public static void AssertColor(Color expected, Color actual)
    {
        Assert.Equal(expected.r, actual.r, 3);
        Assert.Equal(expected.g, actual.g, 3);
        Assert.Equal(expected.b, actual.b, 3);
    }
}
