/*
 * Checks level loading and generation. GetBaseLevel turns a text asset into cell values keyed by
 * position. AddLevel, run after Game.StartLevel sets up a board, retypes blank cells, and the test
 * compares whole grids.
 */
using System.Collections.Generic;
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
        // Row "1,2" is y 0 and row "3,,x" is y 1, so 2 lands at (1,0) and 3 at (0,1), while the
        // empty cell and "x" both read as -1.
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
        // Every cell of the second layout is blank, so the expected grid comes entirely from the
        // generation rules.
        Game.StartLevel("10,10,10,10\n10,1,5,10\n10,5,5,10\n10,10,10,10", ",,,\n,,,\n,,,\n,,,");

        Game.Scene.AddLevel();

        // Rows are separated by "|" and the columns in a row by ",".
        Assert.Equal("9,10,10,14|9,1,4,14|9,4,5,14|14,14,14,14", Game.Types());
    }

    [Fact]
    public void ForestAndMageCapsCountApart()
    {
        Game.StartLevel("8,8,8,8\n8,8,7,7\n7,7,9,9\n9,9,9,1", ",,,\n,,,\n,,,\n,,,");

        Game.Scene.AddLevel();

        Assert.Equal("9,8,8,8|8,8,7,7|8,7,9,9|9,9,9,1", Game.Types());
    }

    [Fact]
    public void RealmTilesFollowTheirOwnRealmsNeighbours()
    {
        Game.StartLevel("9,9,8,8,9\n9,1,10,10,9\n9,9,9,10,9\n9,3,10,2,9\n9,9,9,9,9", "9,9,,,9\n9,1,,,9\n9,9,9,,9\n9,3,,2,9\n9,9,9,9,9");
        // These clicks give tiles to realms before generation, so the result depends on ownership.
        Game.Run("click 1 1", "click 2 1", "click 3 1", "click 2 0", "click 3 0", "click 3 3", "click 3 2", "click 1 3", "click 2 3");

        Game.Scene.AddLevel();

        // Citrouille's forests and plains beside its plains alternate their counters; each castle
        // turns its plain into a village.
        Assert.Equal("9,9,8,7,9|9,1,8,6,9|9,9,9,0,9|9,3,0,2,9|9,9,9,9,9", Game.Types());
        Assert.Equal((6, 1, 5), (Game.Realm("Citrouille").power, Game.Realm("Citrouille").food, Game.Realm("Citrouille").goods));
    }
}
