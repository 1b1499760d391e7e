// Stands in for the publisher SDK's login, channel, server parameters, gift codes, mail and logs.
using System;
using System.IO;
using UnityEngine;

public enum LGameChannel { Default }

public static class LChannelID
{
    public static bool IsCU { get { return false; } }
    public static bool IsCM { get { return false; } }
    public static bool IsCT { get { return false; } }
    public static bool IsCMMM { get { return false; } }
}

public static class LBaseData
{
    public static LGameChannel gameChannel = LGameChannel.Default;

    // The server's parameters are the lines `key value` of serverparams.txt in the data folder, read at each call;
    // a key the file does not name answers the caller's default.
    public static string GetServerParamS(string key, string def)
    {
        string path = Path.Combine(Application.persistentDataPath, "serverparams.txt");
        if (File.Exists(path))
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 2 && f[0] == key) return f[1].Trim();
            }
        return def;
    }
}

public class LLogSender
{
    public void SendPageLog(bool now, string page, string button, string extra)
    {
        Debug.Log("SDK page log: " + page + " " + button + " " + extra);
    }
}

public class LAldenia
{
    static LAldenia instance;
    public static LAldenia Instance { get { return instance ?? (instance = new LAldenia()); } }

    public static event Action<bool> OnChannelLoginListener;

    internal static void FireLogin(bool ok)
    {
        if (OnChannelLoginListener != null) OnChannelLoginListener(ok);
    }

    public string UID = "10000001";
    public LLogSender logSender = new LLogSender();

    public string getChannelID()
    {
        return "0000000";
    }

    public bool UseValidateUI()
    {
        return true;
    }

    public void GetCDKeyData(string code, Action<bool, string> callback)
    {
        Debug.Log("SDK gift code refused: " + code);
        if (LSDKManager.Instance.sdkInf != null) LSDKManager.Instance.sdkInf.ShowAlertTip("兑换码无效");
        if (callback != null) callback(false, "invalid code");
    }

    public void SetMailCountListener(Action<int> listener)
    {
        if (listener != null) listener(0);
    }

    public void ShowMailDialog(string kind)
    {
        Debug.Log("SDK mail " + kind + ": no mail");
    }
}

public class LSDKInstance
{
    public void Login()
    {
        Debug.Log("SDK login: default channel");
        LAldenia.FireLogin(true);
    }

    public void SwitchAccount()
    {
        Debug.Log("SDK switch account: default channel");
        LAldenia.FireLogin(true);
    }
}

public class LSDKManager
{
    static LSDKManager instance;
    public static LSDKManager Instance { get { return instance ?? (instance = new LSDKManager()); } }

    // The game's start hands its LSDKInf implementation here; the SDK calls it back.
    public LSDKInf sdkInf;
    public LSDKInstance sdkInstance = new LSDKInstance();
}

public class LStepLoggerManager
{
    static LStepLoggerManager instance;
    public static LStepLoggerManager Instance { get { return instance ?? (instance = new LStepLoggerManager()); } }

    public void SendStep(int step)
    {
        Debug.Log("SDK step log: " + step);
    }
}
