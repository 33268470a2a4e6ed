/*
 * Asset pairing a realm's name with its icon sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RealmScriptable", menuName = "ZalreVio2020/RealmScriptable", order = 0)]
public class RealmScriptable : ScriptableObject
{
	public string realmName;
	public Sprite realmIcon;

	private void Init()
	{
	}
}
