/*
 * Medal ranks, from none up to gold.
 */
namespace Assets.Scripts.Model
{
    public enum MedalType
    {
        None,
        Bronze,
        Silver,
        Gold
    }
}
