// A panel that has a row in the panel config.
public interface IUIPanelData
{
    PanelConfigData getPanelConfigData();
}
