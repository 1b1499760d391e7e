/*
 * Reads server-side switches through getServerDataS. That method looks up a key with a public
 * field as the default and, after SetLog, also logs the lookup. GeneralControl acts as a master
 * switch: when it reads "0", as its default does, IsCloseAll is true. In that case tryPushPackage
 * returns -1, IsRandomRole returns false, and ShowCostConfirm and IsValidUI return true.
 * tryPushPackage picks a gift package for a UI position from comma-separated rules, counting
 * pushes per package and position in memory only.
 */
using UnityEngine;
using System.Collections.Generic;

    public class ServerDataManager : Singleton<ServerDataManager>
    {
        #region 播放短片活动

        string packagePushData()
        {
            return getServerDataS("ShowGiftsbox", p_ShowGiftsbox);
        }

        Dictionary<string, int> pushTimes = new Dictionary<string, int>();
        /// <summary>
        /// Returns true while the push count for this package and position is still below maxTime.
        /// A zero entry is added the first time a key is seen.
        /// </summary>
        bool isPushMaxTime(string package, string pos, int maxTime)
        {
            string key = package + "_" + pos;
            if (!pushTimes.ContainsKey(key))
            {
                pushTimes.Add(key, 0);
            }
            return pushTimes[key] < maxTime;
        }

        bool isPackagePushEnabled(int package)
        {
            // Package 5001 is checked with the VIP manager; every other package uses the package
            // manager.
            if (package == 5001)//vip
            {
                return Singleton<LTVipManager>.Instance.IsVipPushValid();
            }
            else
            {
                return Singleton<ItemPackageMgr>.Instance.isPackagePushEnabled(package);
            }
        }

        public int tryPushPackage(int uiPos)
        {
            if (IsCloseAll())
                return -1;
            string data = packagePushData();
            if (string.IsNullOrEmpty(data))
            {
                Debug.Log("packagePushData: 空");
                return -1;
            }
            else
            {
                string[] dataSet = data.Split(',');
                for (int i = 0; i < dataSet.Length; i++)
                {
                    // Each rule is package_position_chance_maxTimes. The default "5001_50_100_5"
                    // means package 5001 at position 50, a 100 percent chance, and at most 5
                    // pushes. Rules with fewer than four parts are logged and skipped.
                    string[] datas = dataSet[i].Split('_');
                    if (datas.Length < 4)
                    {
                        HowinLog.Error("获取到的参数格式不正确: " + dataSet[i]);
                        continue;
                    }
                    // The conditions short-circuit in order. The roll happens only after the other
                    // checks pass, and the counter key exists before it is incremented. Range(0,
                    // 100) yields 0 to 99, so a chance of 100 always passes and 0 never does.
                    if (datas[1] == uiPos.ToString() && isPackagePushEnabled(int.Parse(datas[0])) && isPushMaxTime(datas[0], datas[1], int.Parse(datas[3])) &&
                        UnityEngine.Random.Range(0, 100) < int.Parse(datas[2]))
                    {
                        pushTimes[datas[0] + "_" + datas[1]]++;
                        Debug.Log("packagePushData:" + i + " " + data);
                        // The first matching rule wins; later rules are not checked.
                        return int.Parse(datas[0]);
                    }
                }
                Debug.Log("packagePushData: 跳过 " + data);
            }
            return -1;
        }

        public bool IsCloseAll()
        {
            return getServerDataS("GeneralControl", GeneralControl) == "0";
        }
        public string GeneralControl = "0";

        [HowinInspectorLabel("测试严格模式UI")]
        public bool validateUI = true;
        public bool IsValidUI()
        {
            if (IsCloseAll())
                return true;
            // In the editor the inspector field decides; on devices LAldenia decides.
            if (Application.isEditor)
                return validateUI;
            else
                return LAldenia.Instance.UseValidateUI();
        }

        /// <summary>
        /// 获取参数：随机人物
        /// </summary>
        /// <returns></returns>
        [HowinInspectorLabel("随机人物")]
        public string RandomRole = "1";
        public bool IsRandomRole()
        {
            if (IsCloseAll())
                return false;
            return getServerDataS("RandomRole", RandomRole) == "1";
        }

        public bool IsSpecialUser()
        {
            // Only the Windows editor uses the separate PC flag.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                HowinLog.Log("特殊", LPayment.Instance.paySDK.mIsSpecialUserPC);
                return LPayment.Instance.paySDK.mIsSpecialUserPC;
            }
            else
            {
                HowinLog.Log("特殊", LPayment.Instance.paySDK.IsSpecialUser);
                return LPayment.Instance.paySDK.IsSpecialUser;
            }
        }

        /// <summary>
        /// 获取参数：超管控制_精灵补偿
        /// </summary>
        /// <returns></returns>
        public string getLevelMonsterAdditionData()
        {
            return string.Empty;
        }


        [Space]
        [HowinInspectorLabel("电视")]
        public bool mIsTV = false;
        /// <summary>
        /// Reads the instance field directly, not a server parameter.
        /// </summary>
        public static bool IsTV { get { return ServerDataManager.Instance.mIsTV; } }



        [Space]
        public string QQClub = "0";

        public string iscode = "0";


        public bool IsOperators
        {
            get
            {
                return LChannelID.IsCU || LChannelID.IsCM || LChannelID.IsCT || LChannelID.IsCMMM;
            }
        }

        public string p_isShowCostConfirm;
        public bool ShowCostConfirm()
        {
            if (IsCloseAll())
                return true;
            return getServerDataS("isShowCostConfirm", p_isShowCostConfirm) == "1";
        }

        public string p_ShowGiftsbox = "5001_50_100_5";

        #endregion
        #region Log打印

        /// <summary>
        /// Lookup logging stays off until SetLog is called; no shown code turns it off again.
        /// </summary>
        bool isLog;

        public void SetLog()
        {
            isLog = true;
        }

        string getServerDataS(string key, string defaultvalue)
        {
            if (isLog)
                Debug.Log("ServerData Key:" + key + " Def:" + defaultvalue + " Val:" + LBaseData.GetServerParamS(key, defaultvalue));
            return LBaseData.GetServerParamS(key, defaultvalue);
        }

        #endregion
    }
