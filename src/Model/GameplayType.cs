/*
 * Modes a level can be played in; None is used for menu play.
 */
namespace Assets.Scripts.Model
{
    public enum GameplayType
    {
        None,
        Campaign,
        Practice,
        CustomRace
    }
}
