/*
 * Copies the configured leaderboard ID into LeaderboardManager and saves PlayerPrefs. It then
 * calls Init only if the static flag shows no earlier initialization, and destroys its own
 * GameObject. Each yield return 0 waits one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalroDor.social;

namespace TalroDor.social  { 

    public class LeaderboardInit : MonoBehaviour {
        public LEADERBOARDIDS leaderboardIds;

        public void SetLEADERBORDIDS(LEADERBOARDIDS t)
        {
            this.leaderboardIds = t;
        }

        IEnumerator Start() {
            
            yield return 0;
            LeaderboardManager.LEADERBOARDID = leaderboardIds.LEADERBOARDID;
            PlayerPrefs.Save();
            
            yield return 0;
            if (!LeaderboardManager.LEADERBOARD_INIT_IS_INITIALIZED)
            {
                LeaderboardManager.Init();
            }
            // Set after the check so that later instances of this component skip Init.
            LeaderboardManager.LEADERBOARD_INIT_IS_INITIALIZED = true;
            
            Destroy(gameObject);
        }
    }
}
