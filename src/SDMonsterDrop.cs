// What a monster drops when killed: items with their counts, and money.
public class SDMonsterDrop
{
    public int[] items;
    public int[] itemCount;
    public int money;
}
