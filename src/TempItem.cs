// One kind of item picked up in a level.
public class TempItem
{
    public int itemId;
    public int itemCount;
}
