// Level-wide shared state: the bag of the level being played (renewed when a level starts).
public static class SDGlobal
{
    public static TempBag tmpBag = new TempBag();
}
