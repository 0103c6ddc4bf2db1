/*
 * Who controls a player; Player is an alias sharing Human's value.
 */
namespace Assets.Scripts.Model
{
    public enum ActorType
    {
        Human,
        Player = Human,
        CPU
    }
}
