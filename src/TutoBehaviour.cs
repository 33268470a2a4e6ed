/*
 * Runs the tutorial panel. The background grows in, then each message fades in. Next fades the
 * current message out before swapping in the following one, until the list runs out and the panel
 * hides. tutoIndex is the state the callbacks share.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutoBehaviour : MonoBehaviour
{

	private string[] tuto = new string[]
	{
		"In Border Leeks, you must meet the needs of multiple kingdoms by extend their frontiers.",
		"The needs are shown in the up-left corner of the screen. You have to fill them all to continue to the next level.",
		"Hover over a land to show its input for the kingdom possessing it.",
		"Good, now click on the Leeks' Castle.",
		"Once this kingdom is selected, click on an adjacent tile to the castle.",
		"You can see the \"Food\" bar went up!",
		"You can only add a land to a kingdom if it's already adjacent to its frontier.",
		"Now, extend the Leeks' territory to get all of the lands.",
		"Well done, you met the needs of this kingdom!",
		"But now, you'll have to handle a neighbour too..."
	};

	[SerializeField]
	private TextMeshProUGUI tutoTMP;

	[SerializeField]
	private Image bgIMG;

	[SerializeField]
	private Button tutoNextBTN;

	private int tutoIndex;

	// Start is called before the first frame update
	void Start()
	{
		tutoIndex = 0;
		// OnAppear animates over one second, and OnDrawText, the tween's second callback, shows
		// the first message.
		GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 1, OnAppear, OnDrawText);
	}

	/// <summary>
	/// Scales the background vertically and raises its black alpha from 0 to 0.8 as value goes from
	/// 0 to 1.
	/// </summary>
	private void OnAppear(float value)
	{
		bgIMG.transform.localScale = new Vector3(1, value, 1);
		Color baseColor = Color.black;
		baseColor.a = Mathf.Lerp(0f, 0.8f, value);
		bgIMG.color = baseColor;

	}

	private void OnDrawText(float value)
	{
		// Forces the background fully shown; alpha is set to 0 after the fade is queued so the
		// text starts hidden.
		OnAppear(1);
		tutoTMP.text = tuto[tutoIndex];
		GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 0.3f, OnTextAlpha, OnTextAlpha);
		tutoTMP.color = new Color(1f, 1f, 1f, 0f);
		tutoNextBTN.gameObject.SetActive(true);
	}

	public void OnClickNext()
	{
		// With ten messages, Next on the tenth makes tutoIndex 10 and closes the panel.
		tutoIndex++;

		// Closes on the Next after the last entry.
		if (tutoIndex >= tuto.Length)
		{
			this.gameObject.SetActive(false);

		}
		else
		{
			// The 1-to-0 curve fades the text out and OnSwitchText swaps it; the button stays
			// disabled until OnSwitchText re-enables it, so clicking during the fade cannot
			// advance tutoIndex twice.
			GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 1, 1, 0), 0.3f, OnTextAlpha, OnSwitchText);

			tutoNextBTN.interactable = false;
		}
	}

	private void OnTextAlpha(float value)
	{
		Color tmp = Color.white;
		tmp.a = value;
		tutoTMP.color = tmp;
	}

	private void OnSwitchText(float value)
	{
		tutoTMP.text = tuto[tutoIndex];
		GameManager.instance.tween.AddTween(AnimationCurve.EaseInOut(0, 0, 1, 1), 0.3f, OnTextAlpha, OnTextAlpha);

		tutoNextBTN.interactable = true;
	}
}
