/*
 * Runs the title scene. On start it restores normal time flow and, after a reset, deletes the
 * saved tile file from persistent storage. LoadGame plays a camera swipe and loads the Town scene
 * three seconds later, which gives the swipe time to play.
 */
using BE;
using BeautifulTransitions.Scripts.Transitions.Components;
using BeautifulTransitions._Demo.Transitions.Scripts;
using PopulationEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class MainMenu : MonoBehaviour
{
    public ScreenCameraController transitionScript;

    void Start()
    {
        // Time scale goes back to 1 in case the previous scene left the game paused or slowed.
        Time.timeScale = 1f;

        if (SaveManager.comingFromReset)
        {
            string path = Path.Combine(Application.persistentDataPath, "ZalritiaGame_TileSave.json");
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            // Clearing the flag makes the delete happen only once per reset.
            SaveManager.comingFromReset = false;
        }


    }

    public void LoadGame()
    {
        StartCoroutine("WaitForSecond");
        transitionScript.StartSwipe();
    }


    IEnumerator WaitForSecond()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("Town");
    }
}
