/*
 * Reports the fixed score field to LeaderboardManager whenever the attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.social;


public class PostScore : MonoBehaviour {

    public int score = 10;

    void Awake() {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        LeaderboardManager.ReportScore(score);
    }
}
