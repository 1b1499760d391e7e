// A role of the player's account.
public class sdPlayerInfo
{
    public string mRoleName;
}
