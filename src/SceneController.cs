/*
 * Builds and runs one level's tile board. Start picks the stage set, spawns the first stage's
 * square grid and frames the camera. AddLevel then grows the board one stage at a time. Each cell
 * takes the level file's code, or, when marked -1, a code derived from its current tile by
 * GeneralGenerate and then the per-realm Generate rules. Tiles live in blocs, keyed by grid
 * position and named from the index y*1000 + x, which is the name that hover and click events
 * carry. Helper methods look up tiles and decide whether the selected realm may take one.
 */
using System.Collections.Generic;
using UnityEngine;

using SRandom = UnityEngine.Random;

public class SceneController : MonoBehaviour
{
	[SerializeField]
	public DataScriptable data;

	[SerializeField]
	private GameObject tuto;

	[SerializeField]
	private GameObject winScreen;

	[SerializeField]
	private SpriteRenderer title;

	/// <summary>
	/// One step in x moves a tile right and down, one step in y moves it left and down, so with
	/// these defaults cell (1,1) lands at (0, -5).
	/// </summary>
	public Vector3 xOffset = new Vector3(4.25f, -2.5f, 0);
	public Vector3 yOffset = new Vector3(-4.25f, -2.5f, 0);

	/// <summary>
	/// Grid position to tile component; null until SpawnBlocs replaces it, after which AddBlocs
	/// only adds to it.
	/// </summary>
	public Dictionary<Vector2Int, BlocBehaviour> blocs = null;

	private LevelScriptable levelScriptable = null;

	/// <summary>
	/// levelIndex is the stage within the chosen stage set, not GameManager's level index;
	/// levelSize is the current board edge, the running sum of levelAdd up to levelIndex.
	/// </summary>
	private int levelIndex, levelSize;

	EventManager em { get { return GameManager.instance.events; } }

	/// <summary>
	/// Counters and quotas for the generation rules, keyed by rule name or by realm name plus rule;
	/// replaced at the start of each AddBlocs pass so quotas apply per stage.
	/// </summary>
	Dictionary<string, int> genRule = new Dictionary<string, int>();

	/// <summary>
	/// levelGoals needs an entry for every stage that gets reached.
	/// </summary>
	public Goals GetLevelGoals => levelScriptable.levelGoals[levelIndex];

	/// <summary>
	/// Any realm name not listed gets black.
	/// </summary>
	public Color GetColor(string realmName)
	{
		switch (realmName)
		{
			case "Navet":
				return data.radisColor;
			case "Poireau":
				return data.poireauColor;
			case "Citrouille":
				return data.citrouilleColor;
			default:
				return Color.black;
		}
	}

	// Start is called before the first frame update
	void Start()
	{
		// GetTmpFrom and CanAddThisTile reach this scene's RealmController through this reference.
		GameManager.instance.activeScene = this;

		GameManager.instance.GameCanvas.SetActive(true);

		// GameManager's index picks the stage set; the first stage's levelAdd entry is the
		// starting board edge, e.g. 4 gives a 4x4 grid.
		levelScriptable = data.levels[GameManager.instance.levelIndex];
		levelIndex = 0;
		levelSize = levelScriptable.levelAdd[levelIndex];

		SpawnBlocs(levelScriptable.GetBaseLevel(levelIndex), levelSize);

		FocusCamera(data.verticalOffset, levelSize, data.zoomFactor);

		tuto.SetActive(GameManager.instance.tuto);

		// Places the title at -3.25 per cell on both axes; for size 4 that is (-13, -13, 0).
		Vector3 pos = Vector3.one * -3.25f * levelSize;
		pos.z = 0;
		title.transform.position = pos;

		// The title starts invisible and the tween scales it up to 2 over half a second.
		title.transform.localScale = Vector3.zero;
		GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 0.5f, OnGrowTitle, OnGrowTitle);
	}

	private void OnGrowTitle(float value)
	{
		title.transform.localScale = Vector3.one * 2 * value;
	}

	void OnDestroy()
	{
		// Cleared so lookups through GameManager stop reaching this destroyed scene.
		GameManager.instance.activeScene = null;
	}

	/// <summary>
	/// Advances to the next stage if the set has one, growing the board by that stage's levelAdd
	/// entry, e.g. size 4 plus 2 gives 6. levelSize is updated before AddBlocs, so the generation
	/// rules' border checks use the new edge. With no stage left, tutorial mode restarts the game
	/// and otherwise the win screen appears.
	/// </summary>
	public void AddLevel()
	{
		if (levelIndex + 1 < levelScriptable.levelTab.Length)
		{
			levelIndex++;
			levelSize += levelScriptable.levelAdd[levelIndex];

			AddBlocs(levelScriptable.GetBaseLevel(levelIndex), levelSize);
			FocusCamera(data.verticalOffset, levelSize, data.zoomFactor, true);

			em.TriggerEvent(JAEvents.OnPlaySound, JAEvents.OnLevelUpSound);

			// Asks the RealmController to recalculate after tiles may have changed type.
			GetComponent<RealmController>().OnRecalcRealm();
			Vector3 pos = Vector3.one * -3.25f * levelSize;
			pos.z = 0;
			title.transform.position = pos;
		}
		else
		{
			if (GameManager.instance.tuto)
			{
				GameManager.instance.Restart();
			}
			else
			{
				winScreen.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Creates the first board from scratch. Every cell of the baseSize square must hold a
	/// non-negative code in level, because -1 or a missing key would fail the lookups. City tiles
	/// announce their realm, select it and add the tile to it, in that order.
	/// </summary>
	void SpawnBlocs(Dictionary<Vector2Int, int> level, int baseSize)
	{
		blocs = new Dictionary<Vector2Int, BlocBehaviour>();
		for (int x = 0; x < baseSize; ++x)
		{
			for (int y = 0; y < baseSize; ++y)
			{
				int blocType = level[new Vector2Int(x, y)];

				BlocScriptable Bs = data.blocScriptablesList[blocType];

				GameObject newBloc = Instantiate(Bs.blocPrefab, x * xOffset + y * yOffset, Quaternion.identity, transform);
				BlocBehaviour Bb = newBloc.GetComponent<BlocBehaviour>();

				// Spawn gets a value that grows with distance from the grid centre, jittered by
				// ±5%; in a 4x4 grid cell (0,0) is about 2.83 away, giving roughly 0.28.
				float distance = (new Vector2(x, y) - new Vector2(baseSize / 2f, baseSize / 2f)).magnitude;
				Bb.Spawn(distance * 0.1f * SRandom.Range(0.95f, 1.05f));

				// Index y*1000 + x, e.g. (3,2) becomes 2003 and the object is named bloc2003; x
				// must stay below 1000 for the % 1000 decoding to hold.
				Bb.Setup(y * 1000 + x, Bs, blocType);
				newBloc.name = string.Format("bloc{0}", Bb.blocIndex);
				blocs.Add(new Vector2Int(x, y), Bb);

				if(Bs.isCity)
				{
					em.TriggerEvent(JAEvents.OnAddRealm, Bs.realmName);
					em.TriggerEvent(JAEvents.OnSelectRealm, Bs.realmName);
					em.TriggerEvent(JAEvents.OnAddTile, Bb.blocIndex.ToString());
				}
			}
		}

		// Invoke finds the method by its string name, so renaming DelayDrawFrontier breaks this
		// call.
		Invoke("DelayDrawFrontier", 1.5f);
	}

	void DelayDrawFrontier()
	{
		em.TriggerEvent(JAEvents.OnRedrawFrontier, "");
	}

	/// <summary>
	/// Returns a realm's tile types keyed by grid position, decoded from the y*1000 + x index; empty
	/// if no realm has that name.
	/// </summary>
	Dictionary<Vector2Int, int> GetTmpFrom(string name)
	{
		RealmController realmController = GameManager.instance.activeScene.GetComponent<RealmController>();
		Dictionary<Vector2Int, int> tmp = new Dictionary<Vector2Int, int>();
		RealmData realmTmp = null;
		// If several realms share the name, the last one in realmsList wins, because the loop does
		// not stop at a match.
		foreach (RealmData rd in realmController.realmsList)
		{
			if (rd.realmName == name)
			{
				realmTmp = rd;
			}
		}

		if (realmTmp != null)
		{
			foreach (int i in realmTmp.tiles)
			{
				// Decodes the index, e.g. 2003 gives (3, 2); the type is read from the live tile,
				// so each realm tile must exist in blocs.
				Vector2Int pos = new Vector2Int(i % 1000, Mathf.FloorToInt(i / 1000));
				tmp.Add(pos, blocs[pos].blocType);
			}
		}
		return tmp;
	}

	/// <summary>
	/// Snapshot of the whole board as tile codes, found from where each tile's asset sits in
	/// blocScriptablesList; a tile whose asset is not in the list maps to 0.
	/// </summary>
	Dictionary<Vector2Int, int> GetTMPWorld()
	{
		Dictionary<Vector2Int, int> tmp = new Dictionary<Vector2Int, int>();
		foreach (KeyValuePair<Vector2Int, BlocBehaviour> p in blocs)
		{
			int indexValue = 0;
			for (int i = 0; i < data.blocScriptablesList.Count; ++i)
			{
				if (data.blocScriptablesList[i] == p.Value.myBlocData)
				{
					indexValue = i;
					break;
				}
			}

			tmp.Add(p.Key, indexValue);
		}
		return tmp;
	}
	/// <summary>
	/// Per-realm rewrite rule: from a tile's current code and the codes of that realm's tiles
	/// around it, returns a new code, or -1 to keep the tile. Codes 0 and 4 always change; the
	/// others depend on orthogonal neighbours within the same realm snapshot. Checks run in the
	/// order written, so the first one that matches decides.
	/// </summary>
	int Generate(Dictionary<Vector2Int, int> tiles, Vector2Int pos, int current, string realm)
	{
		switch (current)
		{
			case 0:
				return 10;
			case 4:
				return 5;

			case 5:
				if (NeighbourContain(tiles, pos, 15) > 0)
				{
					return 6;
				}
				break;

			case 6:
				if (NeighbourContain(tiles, pos, 9) > 0)
				{
					return 10;
				}
				if (NeighbourContain(tiles, pos, 8) > 0)
				{
					return 5;
				}
				if (NeighbourContain(tiles, pos, 7) > 0)
				{
					return 5;
				}
				break;
			case 8:
				if (NeighbourContain(tiles, pos, 10) > 0)
				{
					// Alternates among qualifying tiles of one realm: the first gets counter 0 and
					// returns 8, the second gets 1 and returns 7, the third gets 2 and returns 8
					// again; the plaine rule below works the same way with 6.
					if (!genRule.ContainsKey(realm + "foret"))
					{
						genRule.Add(realm + "foret", 0);
					}
					else
					{
						genRule[realm + "foret"]++;
					}
					if (genRule[realm + "foret"] % 2 != 1)
						return 8;
					return 7;
				}
				if (NeighbourContain(tiles, pos, 15) > 0)
				{
					return 10;
				}
				if (NeighbourContain(tiles, pos, 6) > 0)
				{
					return 10;
				}
				if (NeighbourContain(tiles, pos, 10) > 1)
				{
					return 6;
				}
				break;
			case 9:
				if (NeighbourContain(tiles, pos, 6) > 0)
				{
					return 10;
				}
				break;
			case 10:
				if (NeighbourContain(tiles, pos, 10) > 0)
				{
					if (!genRule.ContainsKey(realm + "plaine"))
					{
						genRule.Add(realm + "plaine", 0);
					}
					else
					{
						genRule[realm + "plaine"]++;
					}
					if (genRule[realm + "plaine"] % 2 != 1)
						return 8;
					return 6;
				}
				if (NeighbourContain(tiles, pos, 1) > 0)
				{
					return 0;
				}
				if (NeighbourContain(tiles, pos, 2) > 0)
				{
					return 0;
				}
				if (NeighbourContain(tiles, pos, 3) > 0)
				{
					return 0;
				}
				if (NeighbourContain(tiles, pos, 9) > 0)
				{
					return 0;
				}
				if (NeighbourContain(tiles, pos, 15) > 0)
				{
					return 0;
				}
				// Reached only when no orthogonal neighbour is 15, so in effect this asks whether
				// any diagonal holds 15.
				if (NeighbourContain(tiles, pos, 15, true) == 0)
				{
					return 15;
				}
				break;
			case 14:
				if (NeighbourContain(tiles, pos, 0) > 0)
				{
					return 15;
				}
				// Tests strict interior using the new levelSize: in a 6x6 board both x and y must
				// be between 1 and 4.
				if (pos.x > 0 && pos.y > 0 && pos.x < levelSize - 1 && pos.y < levelSize - 1)
				{
					return 10;
				}
				break;
			case 15:
				if (NeighbourContain(tiles, pos, 6) > 0 && NeighbourContain(tiles, pos, 0) == 0)
				{
					return 14;
				}
				break;
		}
		return -1;
	}

	/// <summary>
	/// Counts how many of the four orthogonal neighbours, plus the four diagonals when extended,
	/// have the code contain. Positions absent from tiles are skipped, so cells at the edge or
	/// outside the realm count as no match. The result is 0 to 4, or 0 to 8 when extended.
	/// </summary>
	int NeighbourContain(Dictionary<Vector2Int, int> tiles, Vector2Int pos, int contain, bool extended = false)
	{
		int result = 0;
		if (tiles.ContainsKey(pos + Vector2Int.left))
		{
			if (tiles[pos + Vector2Int.left] == contain)
			{
				result++;
			}
		}
		if (tiles.ContainsKey(pos + Vector2Int.right))
		{
			if (tiles[pos + Vector2Int.right] == contain)
			{
				result++;
			}
		}
		if (tiles.ContainsKey(pos + Vector2Int.up))
		{
			if (tiles[pos + Vector2Int.up] == contain)
			{
				result++;
			}
		}
		if (tiles.ContainsKey(pos + Vector2Int.down))
		{
			if (tiles[pos + Vector2Int.down] == contain)
			{
				result++;
			}
		}

		if (extended)
		{
			if (tiles.ContainsKey(pos + Vector2Int.down + Vector2Int.left))
			{
				if (tiles[pos + Vector2Int.down + Vector2Int.left] == contain)
				{
					result++;
				}
			}
			if (tiles.ContainsKey(pos + Vector2Int.down + Vector2Int.right))
			{
				if (tiles[pos + Vector2Int.down + Vector2Int.right] == contain)
				{
					result++;
				}
			}
			if (tiles.ContainsKey(pos + Vector2Int.up + Vector2Int.right))
			{
				if (tiles[pos + Vector2Int.up + Vector2Int.right] == contain)
				{
					result++;
				}
			}
			if (tiles.ContainsKey(pos + Vector2Int.up + Vector2Int.left))
			{
				if (tiles[pos + Vector2Int.up + Vector2Int.left] == contain)
				{
					result++;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Board-wide rules on the whole-board snapshot, tried before any realm rule; returns a new
	/// code or -1. Each rule caps its changes with a genRule quota. The quota is set on the first
	/// qualifying tile of the pass and decremented on each change. Since the snapshot is fixed for
	/// the pass, the counts are those of the previous stage.
	/// </summary>
	int GeneralGenerate(Dictionary<Vector2Int, int> tiles, Vector2Int pos, int current)
	{
		switch (current)
		{
			case 10:
				// Example: one tile of code 9 on the board gives a quota of 2, so the first two
				// code-10 tiles visited, in x-then-y order, become 9.
				int lac = NumberOf(tiles, 9);
				if (lac < 3)
				{
					if (!genRule.ContainsKey("genLac"))
					{
						genRule.Add("genLac", 3 - lac);
					}
					if (genRule["genLac"] > 0)
					{
						genRule["genLac"]--;
						return 9;
					}
				}

				// Counts codes 15, 1, 2 and 3 among all eight neighbours; a border tile with none
				// of them becomes 14.
				int detectMap = NeighbourContain(tiles, pos, 15, true);
				detectMap += NeighbourContain(tiles, pos, 1, true);
				detectMap += NeighbourContain(tiles, pos, 2, true);
				detectMap += NeighbourContain(tiles, pos, 3, true);

				if (pos.x == 0 || pos.y == 0 || pos.x == levelSize - 1 || pos.y == levelSize - 1)
				{
					if (detectMap == 0)
					{
						return 14;
					}

				}
				break;
			case 8:
				// With 7 tiles of code 8 the quota is 2, so two of them turn into 9.
				int foret = NumberOf(tiles, 8);
				if (foret > 5)
				{
					if (!genRule.ContainsKey("genForet"))
					{
						genRule.Add("genForet", foret - 5);
					}
					if (genRule["genForet"] > 0)
					{
						genRule["genForet"]--;
						return 9;
					}
				}
				break;
			case 7:
				// More than three code-7 tiles turns exactly one of them into 8 per pass.
				int mage = NumberOf(tiles, 7);
				if (mage > 3)
				{
					if (!genRule.ContainsKey("genMage"))
					{
						genRule.Add("genMage", 1);
					}
					if (genRule["genMage"] > 0)
					{
						genRule["genMage"]--;
						return 8;
					}
				}
				break;

			case 5:
				// Counts code 4 but rewrites code-5 tiles: with no 4 on the board, two 5s become
				// 4.
				int mine = NumberOf(tiles, 4);
				if (mine < 2)
				{
					if (!genRule.ContainsKey("genMine"))
					{
						genRule.Add("genMine", 2 - mine);
					}
					if (genRule["genMine"] > 0)
					{
						genRule["genMine"]--;
						return 4;
					}
				}
				break;
		}
		return -1;
	}

	/// <summary>
	/// Counts entries holding the given code; 0 for an empty map.
	/// </summary>
	int NumberOf(Dictionary<Vector2Int, int> tiles, int contain)
	{
		int result = 0;
		foreach (KeyValuePair<Vector2Int, int> val in tiles)
		{
			if (val.Value == contain)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Applies one stage over the grown baseSize square. Realm and board snapshots are taken first,
	/// so every rule reads the previous layout rather than tiles changed earlier in this pass.
	/// Cells coded -1 must already hold a tile, because their current type is read from blocs. They
	/// are rewritten by GeneralGenerate, then the Citrouille, Navet and Poireau rules in that
	/// order; the first result other than -1 wins. All other cells take the file's code.
	/// </summary>
	void AddBlocs(Dictionary<Vector2Int, int> level, int baseSize)
	{
		Dictionary<Vector2Int, int> navetTiles = GetTmpFrom("Navet");
		Dictionary<Vector2Int, int> poireauTiles = GetTmpFrom("Poireau");
		Dictionary<Vector2Int, int> citrouilleTiles = GetTmpFrom("Citrouille");

		Dictionary<Vector2Int, int> tmpWorld = GetTMPWorld();

		genRule = new Dictionary<string, int>();

		for (int x = 0; x < baseSize; ++x)
		{
			for (int y = 0; y < baseSize; ++y)
			{
				Vector2Int localV2Int = new Vector2Int(x, y);
				int blocType = level[localV2Int];

				if (blocType < 0)
				{
					blocType = GeneralGenerate(tmpWorld, localV2Int, blocs[localV2Int].blocType);

					if (blocType == -1)
					{
						if (citrouilleTiles.ContainsKey(localV2Int))
						{
							blocType = Generate(citrouilleTiles, localV2Int, blocs[localV2Int].blocType, "Citrouille");
						}
					}
					if (blocType == -1)
					{
						if (navetTiles.ContainsKey(localV2Int))
						{
							blocType = Generate(navetTiles, localV2Int, blocs[localV2Int].blocType, "Navet");
						}
					}
					if (blocType == -1)
					{
						if (poireauTiles.ContainsKey(localV2Int))
						{
							blocType = Generate(poireauTiles, localV2Int, blocs[localV2Int].blocType, "Poireau");
						}
					}
					if (blocType > -1)
					{
						BlocScriptable Bs = data.blocScriptablesList[blocType];
						float distance = (new Vector2(x, y) - new Vector2(baseSize / 2f, baseSize / 2f)).magnitude;

						// A new cell gets a fresh tile whose asset already matches, so a new city
						// only announces its realm and skips the select and add-tile events below.
						if (!blocs.ContainsKey(localV2Int))
						{
							if (Bs.isCity)
							{
								em.TriggerEvent(JAEvents.OnAddRealm, Bs.realmName);
							}
							GameObject newBloc = Instantiate(Bs.blocPrefab, x * xOffset + y * yOffset, Quaternion.identity, transform);
							BlocBehaviour Bb = newBloc.GetComponent<BlocBehaviour>();
							Bb.Spawn(distance * 0.1f * SRandom.Range(0.95f, 1.05f));

							Bb.Setup(y * 1000 + x, Bs, blocType);
							newBloc.name = string.Format("bloc{0}", Bb.blocIndex);
							blocs.Add(new Vector2Int(x, y), Bb);
						}
						// An existing tile whose asset differs is set up again with the extra true
						// flag; if it is a city, its realm also becomes selected and gains the
						// tile.
						if (blocs[localV2Int].myBlocData != Bs)
						{
							blocs[localV2Int].Setup(y * 1000 + x, Bs, blocType, true);
							if (Bs.isCity)
							{
								em.TriggerEvent(JAEvents.OnAddRealm, Bs.realmName);
								em.TriggerEvent(JAEvents.OnSelectRealm, Bs.realmName);
								em.TriggerEvent(JAEvents.OnAddTile, blocs[localV2Int].blocIndex.ToString());
							}
						}
					}
				}
				else
				{
					// Same creation and replacement path as above, using the code from the level
					// file.
					BlocScriptable Bs = data.blocScriptablesList[blocType];
					float distance = (new Vector2(x, y) - new Vector2(baseSize / 2f, baseSize / 2f)).magnitude;

					if (!blocs.ContainsKey(localV2Int))
					{
						if (Bs.isCity)
						{
							em.TriggerEvent(JAEvents.OnAddRealm, Bs.realmName);
						}
						GameObject newBloc = Instantiate(Bs.blocPrefab, x * xOffset + y * yOffset, Quaternion.identity, transform);
						BlocBehaviour Bb = newBloc.GetComponent<BlocBehaviour>();
						Bb.Spawn(distance * 0.1f * SRandom.Range(0.95f, 1.05f));

						Bb.Setup(y * 1000 + x, Bs, blocType);
						newBloc.name = string.Format("bloc{0}", Bb.blocIndex);
						blocs.Add(new Vector2Int(x, y), Bb);
					}
					if (blocs[localV2Int].myBlocData != Bs)
					{
						blocs[localV2Int].Setup(y * 1000 + x, Bs, blocType, true);
						if (Bs.isCity)
						{
							em.TriggerEvent(JAEvents.OnAddRealm, Bs.realmName);
							em.TriggerEvent(JAEvents.OnSelectRealm, Bs.realmName);
							em.TriggerEvent(JAEvents.OnAddTile, blocs[localV2Int].blocIndex.ToString());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Frames the board. The target x cancels out with the default offsets, and y is -2.5 per cell
	/// plus verticalOffset; e.g. size 4 with offset 5 gives (0, -5, -10) and an orthographic size
	/// of 16 at zoom 4. With update the camera tweens there over one second from its current pose;
	/// otherwise it jumps.
	/// </summary>
	void FocusCamera(float verticalOffset, int size, float zoomFactor, bool update = false)
	{
		if (update)
		{
			cameraStartPosition = Camera.main.transform.position;
			cameraStartZoom = Camera.main.orthographicSize;
			cameraTargetPosition = xOffset * size / 2 + yOffset * size / 2 + Vector3.back * 10 + Vector3.up * verticalOffset;
			cameraTargetZoom = size * zoomFactor;
			GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 1, OnCameraUpdate, OnCameraUpdate);
		}
		else
		{
			Camera.main.transform.position = xOffset * size / 2 + yOffset * size / 2 + Vector3.back * 10 + Vector3.up * verticalOffset;
			Camera.main.orthographicSize = size * zoomFactor;
		}
	}

	/// <summary>
	/// Endpoints captured by FocusCamera for OnCameraUpdate to interpolate between.
	/// </summary>
	Vector3 cameraStartPosition, cameraTargetPosition;
	float cameraStartZoom, cameraTargetZoom;

	private void OnCameraUpdate(float value)
	{
		Camera.main.transform.position = Vector3.Lerp(cameraStartPosition, cameraTargetPosition, value);
		Camera.main.orthographicSize = Mathf.Lerp(cameraStartZoom, cameraTargetZoom, value);
	}

	// Update is called once per frame
	void Update()
	{
		// Checks the world point under the mouse each frame. Hover is reported every frame, with
		// an empty name when over nothing, and clicks are reported only over a collider.
		Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));

		if (col != null)
		{
			em.TriggerEvent(JAEvents.OnOver, col.name);

			if (Input.GetMouseButtonDown(0))
			{
				em.TriggerEvent(JAEvents.OnLeftClick, col.name);
			}

			if (Input.GetMouseButtonDown(1))
			{
				em.TriggerEvent(JAEvents.OnRightClick, col.name);
			}
		}
		else
		{
			em.TriggerEvent(JAEvents.OnOver, "");
		}
	}

	/// <summary>
	/// Linear search by tile index; returns null when no tile has it.
	/// </summary>
	public BlocScriptable GetBlocScriptableFromIndex(int index)
	{
		foreach (KeyValuePair<Vector2Int, BlocBehaviour> p in blocs)
		{
			if (p.Value.blocIndex == index)
			{
				return p.Value.myBlocData;
			}
		}
		return null;
	}

	/// <summary>
	/// True when the tile sits orthogonally next to any tile of the selected realm. E.g. 2003
	/// decodes to (3,2), which qualifies if the realm holds (4,2), (2,2), (3,3) or (3,1).
	/// Coordinates equal to (-1000, -1000) from GetCoordFromIndex are left out.
	/// </summary>
	public bool CanAddThisTile(int tileIndex)
	{
		RealmData rd = GameManager.instance.activeScene.GetComponent<RealmController>().selectedRealm;
		List<Vector2Int> localTiles = new List<Vector2Int>();

		Vector2Int thisV2Int = new Vector2Int(tileIndex % 1000, Mathf.CeilToInt(tileIndex / 1000));

		foreach (int i in rd.tiles)
		{
			Vector2Int tmp = FrontierDrawer.GetCoordFromIndex(i, blocs);

			if (tmp != new Vector2Int(-1000, -1000))
			{
				localTiles.Add(tmp);
			}
		}

		if (localTiles.Contains(thisV2Int + new Vector2Int(1, 0)))
		{
			return true;
		}
		else if (localTiles.Contains(thisV2Int + new Vector2Int(-1, 0)))
		{
			return true;
		}
		else if (localTiles.Contains(thisV2Int + new Vector2Int(0, 1)))
		{
			return true;
		}
		else if (localTiles.Contains(thisV2Int + new Vector2Int(0, -1)))
		{
			return true;
		}

		return false;
	}
}
