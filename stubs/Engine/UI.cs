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

        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Rect rect => new Rect(-0.5f * m_SizeDelta.x, -0.5f * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            m_SizeDelta = axis == Axis.Horizontal ? new Vector2(size, m_SizeDelta.y) : new Vector2(m_SizeDelta.x, size);
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;
        private Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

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

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        internal override void OnCloned(Component original)
        {
            base.OnCloned(original);
            var copy = new ButtonClickedEvent();
            copy.m_Listeners.AddRange(((Button)original).m_OnClick.m_Listeners);
            m_OnClick = copy;
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string m_Text = "";
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        internal override void OnCloned(Component original)
        {
            base.OnCloned(original);
            var copy = new SubmitEvent();
            copy.m_Listeners.AddRange(((InputField)original).m_OnEndEdit.m_Listeners);
            m_OnEndEdit = copy;
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
