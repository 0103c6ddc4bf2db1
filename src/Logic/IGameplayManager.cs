namespace Assets.Scripts.Logic
{
    public interface IGameplayManager
    {
        void StartRace();
        void EndRace();
    }
}
