using UnityEngine;

public class ExitScript : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	    // Quits when Escape is released; Application.Quit does nothing in the editor.
	    if(Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
