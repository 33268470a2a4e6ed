/*
 * Holds one stage set: CSV grids of tile codes, how much each stage grows the square board, and
 * the goals for each stage; GetBaseLevel parses one grid into a map from position to code.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelScriptable", menuName = "ZalreVio2020/LevelScriptable", order = 0)]
public class LevelScriptable : ScriptableObject
{
	public TextAsset[] levelTab;
	public int[] levelAdd;
	public Goals[] levelGoals;

	/// <summary>
	/// Each newline-separated row is a y and each comma field an x; empty or unparseable fields
	/// become -1, e.g. "1,2\n3,x" gives (0,0)=1, (1,0)=2, (0,1)=3, (1,1)=-1.
	/// </summary>
	public Dictionary<Vector2Int, int> GetBaseLevel(int index)
	{
		Dictionary<Vector2Int, int> tmpLevel = new Dictionary<Vector2Int, int>();
		string[] lines = levelTab[index].text.Split('\n');

		int y = 0;
		foreach (string line in lines)
		{
			int x = 0;
			string[] values = line.Split(',');
			foreach (string value in values)
			{
				int myValue = -1;
				if (int.TryParse(value, out myValue))
				{
					tmpLevel.Add(new Vector2Int(x, y), myValue);
				}
				else
				{
					tmpLevel.Add(new Vector2Int(x, y), -1);
				}

				x++;
			}

			y++;
		}
		return tmpLevel;
	}
}

/// <summary>
/// Power range plus food, goods, people and gold figures for each of the three realms, one entry
/// per stage.
/// </summary>
[System.Serializable]
public class Goals
{
	public int minPower;
	public int maxPower;

	public int radisFood;
	public int radisGoods;
	public int radisPeople;
	public int radisGold;

	public int citrouilleFood;
	public int citrouilleGoods;
	public int citrouillePeople;
	public int citrouilleGold;

	public int poireauFood;
	public int poireauGoods;
	public int poireauPeople;
	public int poireauGold;
}
