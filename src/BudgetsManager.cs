/*
 * Shows five budget sliders as dollar labels. Start gives each slider a starting value and then
 * refreshes every label, and each Change method rewrites one label from its slider's current
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class BudgetsManager : MonoBehaviour {

	[Header("Music")]
	public Slider musicSlider;
	public Text musicTextAmt;

	[Header("Misc Talent")]
	public Slider miscSlider;
	public Text miscTextAmt;

	[Header("Food")]
	public Slider foodSlider;
	public Text FoodTextAmt;

	[Header("Insurance")]
	public Slider insurSlider;
	public Text insurTextAmt;

	[Header("Artists")]
	public Slider artistSlider;
	public Text artistTextAmt;

	// Use this for initialization
	void Start () {
	
		// A Slider clamps values to its own min and max, so these starting amounts only hold if
		// each slider's range covers them.
		musicSlider.value = 50500;
		miscSlider.value = 65500;
		foodSlider.value = 25500;
		insurSlider.value = 80000;
		artistSlider.value = 50000;

		ChangeMusic ();
		ChangeMiscTalent ();
		ChangeFood ();
		ChangeInsurance ();
		ChangeArtist ();
	}
	
	/// <summary>
	/// Shows "$ 50500" for the starting music value.
	/// </summary>
	public void ChangeMusic () {
		musicTextAmt.text = "$ " + musicSlider.value.ToString ();
	}

	public void ChangeMiscTalent () {
		miscTextAmt.text = "$ " + miscSlider.value.ToString ();
	}

	public void ChangeFood () {
		FoodTextAmt.text = "$ " + foodSlider.value.ToString ();
	}

	public void ChangeInsurance () {
		insurTextAmt.text = "$ " + insurSlider.value.ToString ();
	}

	public void ChangeArtist () {
		artistTextAmt.text = "$ " + artistSlider.value.ToString ();
	}
}
