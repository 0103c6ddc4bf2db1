/*
 * Medal data holding a hex colour string, white by default.
 */
namespace Assets.Scripts.Model
{
    public class Medal
    {
        public string Color = "0xFFFFFF";
    }
}
