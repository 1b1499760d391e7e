/*
 * Holds start-up game settings (the guide switch and the starting coins and diamonds), edited in
 * the inspector and read through a static instance.
 */
using UnityEngine;

public class GameSwitchData : MonoBehaviour
{
    public static GameSwitchData instance;

    //主角 数据 ----------------
    [HowinInspectorBoxStart(true)]
    [HowinInspectorLabel("新手引导")]
    [HowinInspectorBoxEnd]
    public bool IsOpenGuide;

    [HowinInspectorBoxStart(false)]
    [HowinInspectorLabel("初始化金币")]
    public int initCoin = 500;

    [HowinInspectorBoxEnd]
    [HowinInspectorLabel("初始化钻石")]
    public int initDiamond = 5;

    public void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

}
