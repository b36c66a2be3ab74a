// Stand-in for the game engine's UI and event types (namespaces UnityEngine.UI and
// UnityEngine.EventSystems): only the members the game's scripts call.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Horizontal, Vertical }

        public Sprite sprite;
        public Color color = Color.white;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public bool preserveAspect;
        public bool raycastTarget = true;
        float fill = 1;

        // Held within 0..1, as the engine does.
        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0 ? 0 : value > 1 ? 1 : value; }
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
