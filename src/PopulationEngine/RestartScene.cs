using UnityEngine;

namespace PopulationEngine {
    public class RestartScene : MonoBehaviour {

        // Use this for initialization
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }

        /// <summary>
        /// Reloads the currently loaded scene by its index, starting it over.
        /// </summary>
        public void Restart() {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
