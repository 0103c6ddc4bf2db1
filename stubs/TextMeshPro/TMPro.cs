// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text, TextMeshProUGUI, ShaderUtilities.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, Justified
    }

    public class TMP_FontAsset : UnityEngine.Object
    {
        public Material material;
    }

    public static class ShaderUtilities
    {
        public static readonly int ID_FaceColor = Shader.PropertyToID("_FaceColor");
        public static readonly int ID_OutlineColor = Shader.PropertyToID("_OutlineColor");
        public static readonly int ID_OutlineWidth = Shader.PropertyToID("_OutlineWidth");
        public static readonly int ID_UnderlayColor = Shader.PropertyToID("_UnderlayColor");
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected Color m_faceColor = Color.white;
        [SerializeField] protected Color m_outlineColor = Color.black;
        [SerializeField] protected float m_outlineWidth;
        private Material instanceMaterial;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }

        public Material fontSharedMaterial
        {
            get => m_sharedMaterial != null ? m_sharedMaterial : m_fontAsset != null && m_fontAsset.material != null ? m_fontAsset.material : defaultGraphicMaterial;
            set { m_sharedMaterial = value; instanceMaterial = null; }
        }

        // Like TMP: the first read makes an instance of the shared material for this text only.
        public Material fontMaterial
        {
            get => instanceMaterial ??= new Material(fontSharedMaterial);
            set => instanceMaterial = value;
        }

        public Color faceColor
        {
            get => m_faceColor;
            set { m_faceColor = value; fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, value); }
        }

        public Color outlineColor
        {
            get => m_outlineColor;
            set { m_outlineColor = value; fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, value); }
        }

        public float outlineWidth
        {
            get => m_outlineWidth;
            set { m_outlineWidth = value; fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, value); }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
