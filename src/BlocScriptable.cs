/*
 * Asset for one tile type: its display name, sprites, prefab and ambient clip, whether it is a
 * realm's city and which realm, and the signed stat values it contributes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BlocScriptable", menuName = "ZalreVio2020/BlocScriptable", order = 0)]
public class BlocScriptable : ScriptableObject
{
	public string blocName;

	[Header("assets")]
	public Sprite blocSprite;
	public Sprite topSprite;
	public GameObject blocPrefab;
	public AudioClip ambiant;

	[Header("special")]
	public bool isCity;
	public string realmName;

	public int food;
	public int goods;
	public int people;
	public int gold;

	[Header("ressources")]
	public int power = 1;
}
