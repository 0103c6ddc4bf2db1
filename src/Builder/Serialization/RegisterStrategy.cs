/*
 * Three cases: None, WithSameIds and WithDifferentIds.
 */
namespace Assets.Scripts.Builder.Serialization
{
    public enum RegisterStrategy
    {
        None,
        WithSameIds,
        WithDifferentIds
    }
}
