using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
}
