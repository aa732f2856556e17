// Stand-in for the Unity engine: the UI, TextMesh Pro, event-system and input-system types the
// game's scripts use. Nothing is drawn; the host reads texts and sizes off the objects.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(0.196f, 0.196f, 0.196f);
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class TMP_InputField : UnityEngine.MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Unlike Unity's, it can be made without an event system, by the host.</summary>
    public class PointerEventData
    {
        public Vector2 delta { get; set; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;
            readonly InputActionPhase phase;

            /// <summary>Not Unity API: lets the host hand a script an input event.</summary>
            public CallbackContext(object value, InputActionPhase phase) { this.value = value; this.phase = phase; }

            public bool started { get { return phase == InputActionPhase.Started; } }
            public bool canceled { get { return phase == InputActionPhase.Canceled; } }
            public TValue ReadValue<TValue>() where TValue : struct { return value is TValue v ? v : default(TValue); }
        }
    }
}
