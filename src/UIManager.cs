/*
 * Opens and closes two UI panels: the settings panel toggles on each SettingsMenu call, while the
 * misc popup has separate open and close methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{

    public GameObject SettingsObject;
    private bool settingsOpen = false;

    [Header("Misc")]
    public GameObject miscPopup;
    private bool miscOpen = false;

    /// <summary>
    /// Each call flips the panel: the first shows it, the next hides it.
    /// </summary>
    public void SettingsMenu()
    {
        settingsOpen = !settingsOpen;

        if (settingsOpen)
        {
            SettingsObject.SetActive(true);
        }
        else
        {
            SettingsObject.SetActive(false);
        }
    }

    public void MiscMenu()
    {
        miscOpen = true;

        miscPopup.SetActive(miscOpen);

    }

    public void CloseMisc()
    {
        miscOpen = false;

        miscPopup.SetActive(miscOpen);
    }
}
