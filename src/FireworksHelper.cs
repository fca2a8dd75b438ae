/*
 * Opens the fireworks popup, wiring its yes button to the given stage's StartTheFireworks.
 */
using UnityEngine;
using UnityEngine.UI;



public class FireworksHelper : MonoBehaviour {


	public Button yesFW;

	public GameObject fwPopup;

	public void DoFireWorks(StageInfoPopup stageIn){
		// Clearing first leaves only the newest stage's handler on the button.
		yesFW.onClick.RemoveAllListeners ();
		yesFW.onClick.AddListener (stageIn.StartTheFireworks);

		fwPopup.SetActive (true);
	}

}
