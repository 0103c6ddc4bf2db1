/*
 * Kinds of effect an entity can receive; Speed is the only one.
 */
namespace Assets.Scripts.Entities
{
    public enum EffectType
    {
        Speed
    }
}
