using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level files and the generation rules that retype their blank cells, through AddLevel.
/// </summary>
public class LevelTests
{
    [Fact]
    public void GetBaseLevelReadsRowsAsYAndColumnsAsX()
    {
        LevelScriptable level = new LevelScriptable { levelTab = new[] { new TextAsset("1,2\n3,,x") } };

        Dictionary<Vector2Int, int> cells = level.GetBaseLevel(0);

        Assert.Equal(2, cells[new Vector2Int(1, 0)]);
        Assert.Equal(3, cells[new Vector2Int(0, 1)]);
        Assert.Equal(-1, cells[new Vector2Int(1, 1)]);
        Assert.Equal(-1, cells[new Vector2Int(2, 1)]);
    }

    [Fact]
    public void BlankCellsFollowTheLakeEdgeAndMineQuotas()
    {
        Game.StartLevel("10,10,10,10\n10,1,5,10\n10,5,5,10\n10,10,10,10", ",,,\n,,,\n,,,\n,,,");

        Game.Scene.AddLevel();

        Assert.Equal("9,10,10,14|9,1,4,14|9,4,5,14|14,14,14,14", Game.Types());
    }

    [Fact]
    public void RealmTilesNextToTileTenAlternateThePlainAndForestCounters()
    {
        Game.StartLevel(Map((9, "10"), (11, "10"), (1010, "8")), Map((9, ""), (11, ""), (1010, "8")), Map((9, ""), (11, "6"), (1010, "")));
        Game.Run("click 9 0", "click 11 0", "click 10 1");

        Game.Scene.AddLevel();
        Assert.Equal((8, 6), (Game.Tile(9, 0).blocType, Game.Tile(11, 0).blocType));
        Assert.Equal((4, 1, 5), (Game.Realm("Citrouille").power, Game.Realm("Citrouille").food, Game.Realm("Citrouille").goods));

        Game.Scene.AddLevel();
        Assert.Equal((8, 7), (Game.Tile(9, 0).blocType, Game.Tile(10, 1).blocType));
    }

    /// <summary>
    /// A 12x12 map of lakes with the Citrouille castle on tile 10, at (10, 0), and the given cells
    /// by tile index.
    /// </summary>
    static string Map(params (int index, string type)[] cells)
    {
        Dictionary<int, string> types = cells.ToDictionary(cell => cell.index, cell => cell.type);
        types[10] = "1";
        return string.Join("\n", Enumerable.Range(0, 12).Select(y => string.Join(",", Enumerable.Range(0, 12).Select(x => types.GetValueOrDefault(y * 1000 + x, "9")))));
    }
}
