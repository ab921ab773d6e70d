// Stand-in for UnityEngine.UI (Unity UI system): Graphic, Image, RawImage and Text keep their state; nothing is drawn.
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // Components that need a RectTransform on their GameObject (as the engine adds it with them).
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;

        Color m_Color = Color.white;
        Material m_Material;
        bool m_RaycastTarget = true;

        // The shared UI material used while none is set.
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultMaterial == null)
                    s_DefaultMaterial = new Material { name = "Default UI Material" };
                return s_DefaultMaterial;
            }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                return rt != null ? rt : gameObject.AddComponent<RectTransform>();
            }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public override Material material { get { return base.material; } set { base.material = value; } }

        // Blank sprites carry no pixel size, so the size stays as it is.
        public override void SetNativeSize()
        {
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;

        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        public bool supportRichText { get; set; } = true;

        // A deterministic estimate: lines (explicit and wrapped at the rect's width, an ASCII character
        // counting half the font size and any other a full one) times fontSize * 1.2; one line when empty.
        public virtual float preferredHeight
        {
            get
            {
                string visible = supportRichText ? Regex.Replace(m_Text, "<[^<>]+>", "") : m_Text;
                RectTransform rt = transform as RectTransform;
                float width = rt != null ? rt.sizeDelta.x : 0f;
                int lines = 0;
                foreach (string line in visible.Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in line)
                        w += c < 128 ? fontSize * 0.5f : fontSize;
                    lines += width > 0f ? Math.Max(1, (int)Math.Ceiling(w / width)) : 1;
                }
                return lines * fontSize * 1.2f;
            }
        }
    }
}
