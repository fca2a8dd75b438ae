/*
 * On start, loads the Town scene if a player name is saved in PlayerPrefs, otherwise the Menu
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour
{
    void Start()
    {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("PlayerName")))
        {           
            SceneManager.LoadScene("Town");
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
