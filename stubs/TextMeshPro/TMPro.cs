// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text, TextMeshProUGUI, ShaderUtilities.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public static class ShaderUtilities
    {
        public static readonly int ID_OutlineColor = Shader.PropertyToID("_OutlineColor");
        public static readonly int ID_UnderlayColor = Shader.PropertyToID("_UnderlayColor");
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected Color m_outlineColor = Color.black;
        private Material instanceMaterial;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }

        // Like TMP: the first read makes an instance of the default material for this text only.
        public Material fontMaterial
        {
            get => instanceMaterial ??= new Material(defaultGraphicMaterial);
            set => instanceMaterial = value;
        }

        public Color outlineColor
        {
            get => m_outlineColor;
            set { m_outlineColor = value; fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, value); }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
