/*
 * Named steps of a game's flow: preparing, starting, failing and winning.
 */
namespace Assets.Scripts.Logic
{
    public enum Trigger
    {
        Prepare,
        Start,
        Fail,
        Win
    }
}
