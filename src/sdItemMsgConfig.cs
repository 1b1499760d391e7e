// Bag kinds and equipment slots of the item messages.
public class sdItemMsgConfig
{
    public enum BagType
    {
        Bag = 0,
        Equip = 1,
    }

    public class Equipment
    {
        // Slot numbers are the item column Character (1 helmet, 2 clothing, 4 cloak, 5 ring, 6 shoes).
        public enum Type
        {
            Weapon = 3,
        }
    }
}
