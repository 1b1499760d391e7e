using UnityEngine;
using UnityEngine.UI;

// The loading screen shown while a level loads: the level's picture and name. It outlives the scene change.
public class sdUILoading : RPGPanelBase<sdUILoading>
{
    public static void ActiveLoadingUI(string texture, string levelName)
    {
        UIManagerExten.LoadPanel<sdUILoading>(go =>
        {
            instance.getPanelObject<RawImage>("LoadingTex").texture = string.IsNullOrEmpty(texture) ? null : Resources.Load<Texture>(texture);
            instance.getPanelObject<Text>("LevelName").text = levelName;
        });
    }

    public static void HideLoadingUI()
    {
        if (instance != null)
            instance.gameObject.SetActive(false);
    }
}
