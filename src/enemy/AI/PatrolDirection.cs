/*
 * Names the two senses a patrol can run in: clockwise or counter-clockwise.
 */
namespace Assets.Scripts.enemy.AI
{
    public enum PatrolDirection
    {
        Clockwise,
        CounterClockwise
    }
}
