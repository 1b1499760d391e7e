/*
 * Keeps channel login state in PlayerPrefs, resets it on Awake and updates it from the channel
 * login event. Each update refreshes the channel button icon, and a failed login asks the SDK to
 * switch account.
 */
using UnityEngine;

public class ActivityInterface : MonoBehaviour {

    public static bool s_isLogin
    {
        get
        {
            // Any stored value other than 1 reads as not logged in.
            return (PlayerPrefs.GetInt("HasLogin", 0) == 1);
        }
        set
        {
            PlayerPrefs.SetInt("HasLogin", value ? 1 : 0);
        }
    }

    void Awake()
    {
        s_isLogin = false;
        LAldenia.OnChannelLoginListener += LoginCallback;
    }


    public void LoginQHSuccess()
    {
        s_isLogin = true;
        ChannelButton.RefreshIcon();
    }

    public void LoginCallback(bool isLogin)
    {
        if (isLogin)
        {
            s_isLogin = true;
        }
        else
        {
            s_isLogin = false;
            LSDKManager.Instance.sdkInstance.SwitchAccount();
        }
        ChannelButton.RefreshIcon();
    }
}
