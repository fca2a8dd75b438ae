using UnityEngine;
using UnityEngine.UI;

namespace TalroDor
{
    //Open the 'More Games' url link
    public class OpenMoreGames : MonoBehaviour {
        /// <summary>
        /// Public so a Button's OnClick can call it from the Inspector.
        /// </summary>
        public void OnClicked()
        {
            Application.OpenURL("http://more-games.example/");
        }
        void OnDestroy()
        {
        }
    }
}
