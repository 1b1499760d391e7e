/*
 * Picks a quality level and frame rate from system memory and screen height, on Android and iPhone
 * only, and exposes static checks on the current level.
 */
using UnityEngine;


public class QualityManager : TSingleton<QualityManager>
{
    int sysMemory = 0;
    int screenHeight = 0;
    int[,] qualityList;

    public QualityManager()
    {
        // Each row holds a memory limit, a screen height limit, a quality level and a target frame
        // rate; rows are tried in order.
        qualityList = new int[,]{ { 600, 700, 0 ,30}, { 1100, 900, 1 ,35}, { 2100, 1200, 2 ,40}, { 0, 0, 3 ,45} };
    }

    public void SetQuality()
    {
        sysMemory = SystemInfo.systemMemorySize;
        screenHeight = Screen.height;
        
        LogQualith();

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            int listLength = qualityList.GetLength(0);
            for (int i = 0; i < listLength; i++)
            {
                // The last row is taken without a test, so its zero limits are never read.
                // Example: 1000 MB and height 1080 fails row 0, because 1000 < 600 and 1080 < 700
                // are both false. It passes row 1 on 1000 < 1100, giving level 1 at 35 fps.
                if (i == listLength - 1 || CheckQuality(qualityList[i, 0], qualityList[i, 1]))
                {
                    QualitySettings.SetQualityLevel(qualityList[i, 2]);
                    Application.targetFrameRate = qualityList[i, 3];
                    break;
                }
            }

            LogQualith();
        }
    }
	
	/// <summary>
	/// 日志输出
	/// 正式版不能调用
	/// </summary>
	public void LogQualith()
	{
		Debug.Log ("品质适配 MemorySize:" + sysMemory + " QualityLevel:" + QualitySettings.GetQualityLevel ()+" Screen:"+Screen.width+"X"+Screen.height);
	}
	
	private bool CheckQuality(int memory,int heightLimit)
	{
		// A memory size of 0 skips the memory test, leaving only the height test.
		return (sysMemory > 0 && sysMemory < memory)||screenHeight < heightLimit;
	}

    //品质是否为低
    public static bool IsLow
    {
        get { return QualitySettings.GetQualityLevel() < 2; }
    }

    //免除声音
    public static bool HideSound
    {
        get { return QualitySettings.GetQualityLevel() < 1; }
    }

    //运行特效
    public static bool ShowEffect
    {
        get { return QualitySettings.GetQualityLevel() >= 2; }
    }
}
