// Stand-in for TextMeshPro: TMP_Text and TextMeshPro (text, size, colour; bounds and mesh computed from the text).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        internal const float CharWidthPerPoint = 0.05f;
        internal const float LineHeightPerPoint = 0.1f;

        private string m_Text = "";
        private float m_FontSize = 36f;
        private bool m_AutoSizeTextContainer;
        private Mesh m_Mesh;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                Refresh();
            }
        }

        public float fontSize
        {
            get { return m_FontSize; }
            set
            {
                m_FontSize = value;
                Refresh();
            }
        }

        public bool autoSizeTextContainer
        {
            get { return m_AutoSizeTextContainer; }
            set
            {
                m_AutoSizeTextContainer = value;
                Refresh();
            }
        }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) Refresh();
                return m_Mesh;
            }
        }

        public Bounds bounds
        {
            get
            {
                var b = new Bounds();
                if (m_Text.Length == 0) return b;
                var lines = m_Text.Replace("\r", "").Split('\n');
                int longest = 0;
                foreach (var line in lines) longest = Math.Max(longest, line.Length);
                // Size comes from character and line counts times fixed per-point factors rather
                // than font metrics: "hi\nabc" at size 36 gives 3 × 36 × 0.05 = 5.4 wide and 2 ×
                // 36 × 0.1 = 7.2 tall.
                b.size = new Vector3(longest * m_FontSize * CharWidthPerPoint, lines.Length * m_FontSize * LineHeightPerPoint, 0f);
                return b;
            }
        }

        internal void Refresh()
        {
            if (m_Mesh == null)
            {
                // The mesh only ever holds bounds; no glyph vertices or triangles are built,
                // unlike TextMeshPro.
                m_Mesh = new Mesh();
                m_Mesh.name = "TextMeshPro Mesh";
            }
            var b = bounds;
            m_Mesh.bounds = b;
            if (m_AutoSizeTextContainer && gameObject != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(b.size.x, b.size.y);
            }
        }

        internal override void OnComponentAdded()
        {
            base.OnComponentAdded();
            Refresh();
        }

        internal override void OnCloned(Component original)
        {
            base.OnCloned(original);
            m_Mesh = null;
            Refresh();
        }
    }

    public class TextMeshPro : TMP_Text
    {
        internal override void OnComponentAdded()
        {
            bool hadRect = gameObject.transform is RectTransform;
            base.OnComponentAdded();
            if (!hadRect && rectTransform != null) rectTransform.sizeDelta = new Vector2(20f, 5f);
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
            var filter = GetComponent<MeshFilter>();
            if (filter == null) filter = gameObject.AddComponent<MeshFilter>();
            filter.sharedMesh = mesh;
        }

        internal override void OnCloned(Component original)
        {
            base.OnCloned(original);
            DropExtra(typeof(MeshRenderer), original.gameObject);
            DropExtra(typeof(MeshFilter), original.gameObject);
            var filter = GetComponent<MeshFilter>();
            if (filter != null) filter.sharedMesh = mesh;
        }

        // Cloning adds the original's renderer and filter after the ones OnComponentAdded made; the made ones go.
        private void DropExtra(Type type, GameObject original)
        {
            int want = original.components.FindAll(c => c.GetType() == type && !c.isDestroyed).Count;
            var have = gameObject.components.FindAll(c => c.GetType() == type && !c.isDestroyed);
            for (int i = 0; i < have.Count - want; i++) UnityEngine.Object.DestroyImmediate(have[i]);
        }
    }
}
