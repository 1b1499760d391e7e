// Stands in for the publisher SDK's game callback interface (LSDKInf, LOpenLevelType).
using System;

public enum LOpenLevelType { all, current, after }

public interface LSDKInf
{
    bool ChangeItemCount(int itemId, int count, bool isBasicDataAlreadyChanged);
    int GetGameLevel(bool isMaxLevel);
    void OnConfirmBuyCurrenty(int itemId, int count, int chargeId, float money, Action<bool> callback);
    void OnGotServerItemReward(string serverData);
    void OpenLevel(int levelCount, LOpenLevelType type);
    void ShowAlertTip(string tip);
    void UpgradeItem(int itemId, int changeLevel, bool isBasicDataAlreadyChanged);
    string getPackageData();
}
