/*
 * Eight player slots, P1–P4 and CPU1–CPU4; the name also selects the Rewired player.
 */
namespace Assets.Scripts.Model
{
    public enum PlayerType
    {
        P1,
        P2,
        P3,
        P4,
        CPU1,
        CPU2,
        CPU3,
        CPU4
    }
}
