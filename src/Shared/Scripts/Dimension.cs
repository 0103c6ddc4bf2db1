/*
 * Plain pair of integer x and y values.
 */
namespace Shared.Scripts
{
    public struct Dimension
    {
        public int x;
        public int y;

        public Dimension(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
