/*
 * Opens the shop through sdUICharacter when the Button on the same object is clicked, and removes
 * the listener when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OpenShopUI : MonoBehaviour
{

    Button btn;
    public void Awake()
    {
        btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(OpenLTShopUI);
        }
    }

    public void OnDestroy()
    {
        if (btn != null)
        {
            btn.onClick.RemoveListener(OpenLTShopUI);
        }
    }

    public void OpenLTShopUI()
    {
        Singleton<sdUICharacter>.Instance.ShowLTShopUI();
    }

}
