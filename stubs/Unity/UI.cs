// Stand-in for Unity UI (UnityEngine.UI) and the event system (UnityEngine.EventSystems): graphic
// state, no drawing or layout; RaycastAll finds the active raycast targets under the pointer,
// topmost first.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        public static EventSystem current
        {
            // A new EventSystem is made on first read; in Unity current stays null until one is
            // enabled.
            get => s_Current ?? (s_Current = new EventSystem());
            set => s_Current = value;
        }

        /// <summary>Active, enabled graphics with raycastTarget whose rect holds the pointer,
        /// topmost (drawn last) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<GameObject> drawn = new List<GameObject>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    Engine.CollectSubtree(go, drawn);
                }
            }
            // Hits are ordered by reverse hierarchy order over all roots; Unity orders them
            // through raycasters by canvas, sorting and depth.
            for (int i = drawn.Count - 1; i >= 0; i--)
            {
                GameObject go = drawn[i];
                UI.Graphic graphic = go.GetComponent<UI.Graphic>();
                if (graphic != null && go.activeInHierarchy && graphic.enabled && graphic.raycastTarget && ((RectTransform)go.transform).ContainsWorld(eventData.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = go });
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;

        /// <summary>
        /// Empty here; Unity sizes the rect to the sprite's native size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public int fontSize = 14;

        /// <summary>A plain estimate from the text: half the font size a character, one line each.</summary>
        public float preferredWidth
        {
            get
            {
                float widest = 0;
                foreach (string line in (text ?? string.Empty).Split('\n'))
                {
                    widest = Mathf.Max(widest, line.Length * fontSize * 0.5f);
                }
                return widest;
            }
        }

        public float preferredHeight => (text ?? string.Empty).Split('\n').Length * fontSize * 1.2f;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(1080, 1920);
        public float matchWidthOrHeight;
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; Unity rebuilds the layout under the root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
