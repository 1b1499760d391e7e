// An item as the item messages carry it.
namespace HeaderProto
{
    public class SXITEM
    {
        public byte m_LK;
        public int m_TID;
        public ulong m_UID;
        public int m_UP;
        public int m_CT;
        public int m_EXP;
        public ushort m_GEMCount;
        public SXGEM[] m_GEM = new SXGEM[0];
    }
}
