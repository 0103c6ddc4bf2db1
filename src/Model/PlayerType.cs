namespace Assets.Scripts.Model
{
    public enum PlayerType
    {
        P1,
        P2,
        P3,
        P4
    }
}
