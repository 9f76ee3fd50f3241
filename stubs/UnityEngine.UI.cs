// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems, CanvasGroup and
// CanvasRenderer): texts, buttons and dropdowns as plain components; the host clicks them.
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public class CanvasGroup : Component { public float alpha = 1f; }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float value) => alpha = value;
        public float GetAlpha() => alpha;
    }

    public static partial class Engine
    {
        static partial void ResetUI() => EventSystem.current = new EventSystem();

        /// <summary>Selects the object, then fires its button and its pointer click handlers.</summary>
        public static void Click(GameObject go) => AsDevice(() =>
        {
            EventSystem.current.currentSelectedGameObject = go;
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) { Guard(button.onClick.Invoke); }
            foreach (var handler in go.GetComponents<IPointerClickHandler>()) { Guard(() => handler.OnPointerClick(new PointerEventData())); }
        });
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        internal override void AfterClone() => onClick = new UnityEvent();
    }

    /// <summary>onValueChanged fires when the value changes.</summary>
    public class Dropdown : Behaviour
    {
        int current;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current;
            set { if (value != current) { current = value; onValueChanged.Invoke(value); } }
        }

        internal override void AfterClone() => onValueChanged = new UnityEvent<int>();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; internal set; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; internal set; }
    }

    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
