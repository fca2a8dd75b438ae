using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//Reloads the inital Scene. Used as an example for games if the player loads a new scene or resets the game
public class ReloadScene : MonoBehaviour {

    void Awake() {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        // Index 0 is the first scene listed in Build Settings.
        SceneManager.LoadScene(0);
    }
}
