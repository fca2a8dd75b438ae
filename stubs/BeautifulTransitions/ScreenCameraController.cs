// Replacement for the asset-store screen transitions: the swipe that ScreenCameraController starts is drawn by nobody, it is only logged.
using UnityEngine;

namespace BeautifulTransitions.Scripts.Transitions.Components
{
    /// <summary>The transition a controller plays.</summary>
    public class TransitionBase : MonoBehaviour
    {
        public void TransitionOut() { Debug.Log("Screen swipe"); }
    }
}

namespace BeautifulTransitions._Demo.Transitions.Scripts
{
    public class ScreenCameraController : BeautifulTransitions.Scripts.Transitions.Components.TransitionBase
    {
        public void StartSwipe() { TransitionOut(); }
    }
}
