/*
 * Result-screen target row. TargetDes keeps its text and writes it to mTargetDes, and RefreshInfo
 * swaps mStar between a lit and a grey sprite from the level-result atlas.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using DG.Tweening;

/** 此脚本主要是结果界面的目标提示的光效*/
public class LTLevelResultTargetItem : MonoBehaviour {

    public int Index;
    public Image mStar;         //这是制作的UI上面的东西 
    public Text mTargetDes;      //这个名称为目标名称
    public float mDelayTime;   //等待播放动画
    string targetDes;
    Vector3 textPrePos;

    public string TargetDes
    {
        get { return targetDes; }
        set
        {
            targetDes = value;
            mTargetDes.text = value;
        }
    }

    //刷新信息
    public void RefreshInfo(bool isLight = false)
    {
        // The default of false gives the grey star.
        if (isLight)
        {
            UIManagerExten.SetSpriteByName(mStar, "PanelAtlas/LevelResultAtlas", "zdsl_xing");
        }
        else
        {
            UIManagerExten.SetSpriteByName(mStar, "PanelAtlas/LevelResultAtlas", "zdsb_hui");
        }
    }

}
