// A gem set in an item.
namespace HeaderProto
{
    public class SXGEM
    {
        public int m_TID;
    }
}
