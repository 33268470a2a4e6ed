/*
 * Global settings asset: the tile-type list, whose positions are the integer tile codes used in
 * level files, the stage sets, per-realm colours, two sound clips and camera framing factors.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataScriptable", menuName = "ZalreVio2020/DataScriptable", order = 0)]
public class DataScriptable : ScriptableObject
{
	public string levelName;

	public List<BlocScriptable> blocScriptablesList;

	public List<LevelScriptable> levels;

	public Color radisColor, citrouilleColor, poireauColor;
	public Color radisSelectColor, citrouilleSelectColor, poireauSelectColor;

	public AudioClip onAddTileSound;
	public AudioClip onLevelUpSound;

	/// <summary>
	/// Multiplied by the board edge to give the camera's orthographic size, e.g. 4.0 × 6 = 24.
	/// </summary>
	public float zoomFactor = 4.0f;
	public float verticalOffset = 5.0f;
}
