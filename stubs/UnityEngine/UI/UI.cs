// Stand-in for the engine's UI components: they hold text, colour, values and listeners, and draw nothing.
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Returns only this component's flag, unlike Unity, which also returns false when a parent
        /// CanvasGroup disallows interaction.
        /// </summary>
        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0;
        public float maxValue = 1;
        [SerializeField] float m_Value;

        /// <summary>
        /// Changing minValue or maxValue later does not re-clamp the stored value in this stub,
        /// unlike Unity.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Toggle : Selectable { }

    public class InputField : Selectable { }

    public class ToggleGroup : MonoBehaviour { }

    public class VerticalLayoutGroup : MonoBehaviour { }

    public class ContentSizeFitter : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly System.Collections.Generic.List<UnityAction> listeners = new System.Collections.Generic.List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}
