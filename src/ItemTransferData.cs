/// <summary>
/// Holds one merge ingredient: an item template ID and its required count.
/// </summary>
public class ItemTransferData
{
   public int ItemtTID;
   public int ItemCount;
}
