// Stand-in for the Unity engine: RectTransform and UnityEngine.UI components (state only, no screen layout or hit testing).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// Always centred on the origin and sized by sizeDelta alone, whereas Unity's rect also
        /// depends on anchors and pivot.
        /// </summary>
        public Rect rect => new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Material m_Material;

        public virtual Color color { get; set; } = Color.white;

        public virtual Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material(Shader.Find("UI/Default"));
                return m_Material;
            }
            set { m_Material = value; }
        }

        public RectTransform rectTransform => transform as RectTransform;

        internal override void OnComponentAdded()
        {
            base.OnComponentAdded();
            if (!(gameObject.transform is RectTransform)) gameObject.AddComponent<RectTransform>();
        }
    }

    public class Text : Graphic
    {
        private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : UIBehaviour
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public class GraphicRaycaster : UIBehaviour
    {
        /// <summary>
        /// Appends nothing in this stub, unlike Unity, which adds the graphics under the pointer to
        /// the list.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
