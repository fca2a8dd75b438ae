/*
 * Writes AndroidText into the attached Text component on Awake, whatever the platform is.
 */
using UnityEngine;
using UnityEngine.UI;

// sets the button text
public class SetText : MonoBehaviour {

	public string iOSText = "Open Leaderboard";
    public string AndroidText = "Open Leaderboard";
    void Awake()
    {
        GetComponent<Text>().text = AndroidText;
    }
}
