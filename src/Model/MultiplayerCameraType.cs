/*
 * Camera layouts for several players: split screen or one shared view.
 */
namespace Assets.Scripts.Model
{
    public enum MultiplayerCameraType
    {
        Splitscreen,
        Shared
    }
}
