/*
 * A named value that can be read and replaced; InspectorUi edits it.
 */
namespace Assets.Scripts.Builder.Attributes
{
    public interface IBlockAttribute
    {
        string Name { get; }
        object Value { get; set; }
    }
}
