// One row of CustomSpritesGetter's table: a sprite name and the folder that holds it.
[System.Serializable]
public class SpritesDatas
{
    public string name;
    public string folder;
}
