// Stand-in for the Unity engine: UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }
        public void RemoveListener(UnityAction call) { listeners -= call; }

        public void Invoke()
        {
            if (listeners != null) listeners();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>
    /// Button has no onClick event or click handling here, unlike Unity's Button.
    /// </summary>
    public class Button : MonoBehaviour { }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio = 1f;
    }
}
