/*
 * Reads a player's movement stick from Rewired, looking the player up by the PlayerType's name.
 */
using Assets.Scripts.Model;
using Rewired;
using UnityEngine;

namespace Assets.Scripts
{
    public static class InputManager
    {
        public const string Horizontal = "Horizontal";
        public const string Vertical = "Vertical";

        public static Vector2 Direction(PlayerType team)
        {
            var player = ReInput.players.GetPlayer(team.ToString());
            var direction = new Vector2(player.GetAxis(Horizontal), player.GetAxis(Vertical));
            // Diagonals are clamped to unit length: (1, 1) has magnitude about 1.41 and becomes
            // about (0.71, 0.71).
            return direction.magnitude > 1 ? direction.normalized : direction;
        }
    }
}
