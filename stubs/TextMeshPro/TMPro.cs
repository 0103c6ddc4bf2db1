// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text, TextMeshProUGUI, ShaderUtilities.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight, TopJustified, Left, Center, Right, Justified, BottomLeft, Bottom, BottomRight, BottomJustified,
        BaselineLeft, Baseline, BaselineRight, MidlineLeft, Midline, MidlineRight, CaplineLeft, Capline, CaplineRight
    }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }

    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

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
        public static readonly int ID_UnderlayOffsetX = Shader.PropertyToID("_UnderlayOffsetX");
        public static readonly int ID_UnderlayOffsetY = Shader.PropertyToID("_UnderlayOffsetY");
        public static readonly int ID_UnderlaySoftness = Shader.PropertyToID("_UnderlaySoftness");
        public static readonly int ID_GlowColor = Shader.PropertyToID("_GlowColor");
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected float m_fontSizeMin = 18f, m_fontSizeMax = 72f;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode;
        [SerializeField] protected float m_characterSpacing;
        [SerializeField] protected Color m_faceColor = Color.white;
        [SerializeField] protected Color m_outlineColor = Color.black;
        [SerializeField] protected float m_outlineWidth;
        private Material instanceMaterial;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public float fontSizeMin { get => m_fontSizeMin; set => m_fontSizeMin = value; }
        public float fontSizeMax { get => m_fontSizeMax; set => m_fontSizeMax = value; }
        public bool richText { get => m_isRichText; set => m_isRichText = value; }
        public bool enableWordWrapping { get => m_enableWordWrapping; set => m_enableWordWrapping = value; }
        public TextOverflowModes overflowMode { get => m_overflowMode; set => m_overflowMode = value; }
        public float characterSpacing { get => m_characterSpacing; set => m_characterSpacing = value; }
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

        public void ForceMeshUpdate() { }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
