/*
 * Describes a player's slot, actor kind and hex colour. ToString shows Name, or the PlayerType
 * when Name is null.
 */
namespace Assets.Scripts.Model
{
    public class Player
    {
        public string Name;
        public PlayerType PlayerType;
        public ActorType ActorType;
        public string Color = "0xFFFFFF";

        public override string ToString()
        {
            return Name ?? PlayerType.ToString();
        }
    }
}
