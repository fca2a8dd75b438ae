using UnityEngine;
using UnityEngine.UI;
using TalroDor.social;


public class OpenLeaderboard : MonoBehaviour {

	// Use this for initialization
    void Awake() {
        // Needs a Button on this GameObject; the listener is added in Awake.
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    //Show the current leaderboard (this must be set in LeaderboardInit.cs)
    void OnClicked()
    {
        LeaderboardManager.ShowLeaderboardUI();
    }
}
