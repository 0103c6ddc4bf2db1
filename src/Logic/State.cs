namespace Assets.Scripts.Logic
{
    public enum State
    {
        None,
        Prepare,
        Start,
        Failed,
        Win
    }
}
