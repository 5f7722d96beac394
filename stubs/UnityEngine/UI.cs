// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems. A click is the host
// invoking onClick of an active button; a swipe is the host calling the drag handlers.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_listListeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listListeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_listListeners.Remove(call); }
        public void RemoveAllListeners() { m_listListeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction a in m_listListeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        /// <summary>
        /// Nothing in this stub raises onClick; in Unity the button invokes it itself when it is
        /// clicked.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
