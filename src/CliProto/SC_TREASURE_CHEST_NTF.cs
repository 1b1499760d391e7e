// What a won level gives: exp and the items shown on the result screen.
namespace CliProto
{
    public class SC_TREASURE_CHEST_NTF
    {
        public class ItemList
        {
            public int m_ItemCount;
            public HeaderProto.SXITEM[] m_Items = new HeaderProto.SXITEM[0];
        }

        public uint m_LevelID;
        public int m_Experience;
        public ItemList m_Items = new ItemList();
    }
}
