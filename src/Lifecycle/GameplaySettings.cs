/*
 * Holds a gameplay type together with the player types taking part, given as a params array.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Lifecycle
{
    public class GameplaySettings
    {
        public PlayerType[] Players;
        public GameplayType Type;

        public GameplaySettings(GameplayType type, params PlayerType[] players)
        {
            Players = players;
            Type = type;
        }
    }
}
