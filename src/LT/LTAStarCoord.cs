/*
 * Grid cell coordinate. Key puts x in the high 32 bits and z's bits below it, giving one key per
 * cell.
 */
namespace LT
{
    public struct LTAStarCoord
    {
        public int x;
        public int z;

        public LTAStarCoord(int x, int z)
        {
            this.x = x;
            this.z = z;
        }

        public long Key { get { return ((long)x << 32) ^ (uint)z; } }
    }
}
