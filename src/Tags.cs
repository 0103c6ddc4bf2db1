/*
 * Groups shared string names; each static, assignable field holds text matching its own name.
 */
using Assets.Scripts;
namespace Assets.Scripts
{
    public class Tags
    {
        public static string Model = "Model";
        public static string LevelLoader = "LevelLoader";
        public static string SoundManager = "SoundManager";


    }

}
