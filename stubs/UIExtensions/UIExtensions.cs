// Stand-in for Unity UI Extensions (namespace UnityEngine.UI.Extensions): UILineRenderer, UICircle.
namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Stores values only, while the package's primitives draw meshes.
    /// </summary>
    public class UIPrimitiveBase : MaskableGraphic { }

    public class UILineRenderer : UIPrimitiveBase
    {
        [SerializeField] private Vector2[] m_points = new Vector2[0];

        public Vector2[] Points { get => m_points; set { m_points = value ?? new Vector2[0]; } }
    }

    public class UICircle : UIPrimitiveBase
    {
        [SerializeField] private int m_Segments = 360;
        public int Segments { get => m_Segments; set { m_Segments = value; } }
    }
}
