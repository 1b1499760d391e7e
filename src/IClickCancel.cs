// A view that answers the back key (Escape): ClickAble tells whether it takes it now.
public interface IClickCancel
{
    void OnClickCalcle();
    bool ClickAble();
}
