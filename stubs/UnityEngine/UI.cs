// Stand-in for the Unity engine's UI: buttons, images, texts, canvases, the grid layout's settings and
// the pointer-down event, only as far as the scripts in src/ call them. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class RectOffset
    {
        public int left, top;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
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

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize, spacing;
        public RectOffset padding = new RectOffset();

        // Lays the children out row by row from the screen's top left, as many to a row as fit.
        void Update()
        {
            float stepX = cellSize.x + spacing.x, stepY = cellSize.y + spacing.y;
            int columns = Math.Max(1, (int)((Screen.width - 2 * padding.left + spacing.x) / stepX + 0.01f));
            for (int k = 0; k < transform.children.Count; k++)
            {
                var cell = Camera.main.ScreenToWorldPoint(new Vector3(
                    padding.left + k % columns * stepX + cellSize.x / 2, Screen.height - padding.top - k / columns * stepY - cellSize.y / 2, 0));
                transform.children[k].position = new Vector3(cell.x, cell.y, 0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
