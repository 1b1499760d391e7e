// The shopping mall: its main panel is the shop.
public class sdMallManager : Singleton<sdMallManager>
{
    public void ActiveMainPanel(object param, bool fromFight)
    {
        sdUICharacter.Instance.ShowLTShopUI();
    }
}
