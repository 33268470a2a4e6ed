/*
 * Fills the hover popup for a tile. Outside tutorial mode it listens for tile-hover events and
 * shows the hovered tile's name and each non-zero stat with its sign; in tutorial mode it hides
 * itself and never subscribes.
 */
using TMPro;
using UnityEngine;

public class TilePopupBehaviour : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI titleTMP;

	[SerializeField]
	private TextMeshProUGUI powerTMP, foodTMP, goodTMP, peopleTMP, goldTMP;

	// Start is called before the first frame update
	void Start()
	{
		if (GameManager.instance.tuto)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			GameManager.instance.events.StartListening(JAEvents.OnTileOver, OnUpdate);
		}
	}

	private void OnDestroy()
	{
		GameManager.instance.events.StopListening(JAEvents.OnTileOver, OnUpdate);
	}

	void OnUpdate(string index)
	{
		int i = -1;
		// Non-numeric payloads are ignored, which leaves the last shown values in place.
		if (int.TryParse(index, out i))
		{
			BlocScriptable bs = GameManager.instance.activeScene.GetBlocScriptableFromIndex(i);
			titleTMP.text = bs.blocName;

			// Positives get a plus, negatives keep their own minus, and zero hides the line: power
			// 2 shows "+2 Power" and food -1 shows "-1 Food".
			powerTMP.text = string.Format("{0}{1} Power", bs.power > 0 ? "+" : "", bs.power);
			powerTMP.gameObject.SetActive(bs.power != 0);
			foodTMP.text = string.Format("{0}{1} Food", bs.food > 0 ? "+" : "", bs.food);
			foodTMP.gameObject.SetActive(bs.food != 0);
			goodTMP.text = string.Format("{0}{1} Goods", bs.goods > 0 ? "+" : "", bs.goods);
			goodTMP.gameObject.SetActive(bs.goods != 0);
			peopleTMP.text = string.Format("{0}{1} People", bs.people > 0 ? "+" : "", bs.people);
			peopleTMP.gameObject.SetActive(bs.people != 0);
			goldTMP.text = string.Format("{0}{1} Gold", bs.gold > 0 ? "+" : "", bs.gold);
			goldTMP.gameObject.SetActive(bs.gold != 0);
		}

		i = -1;
	}
}
