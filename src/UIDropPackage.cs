/*
 * Inspector-tuned durations, scales and eases for a three-stage package animation on
 * UIDropPackage. The HowinInspectorButton on t calls test, which sets isTest and runs
 * DoPackageSpriteAni with the root canvas size.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class UIDropPackage : MonoBehaviour
{
    public float stage1Time = 3;
    public Ease stage1Ease = Ease.Linear;
    [Space]
    public float stage2WaitTime = 1;
    public Vector2 stage2ScaleDown = new Vector2(1.4f, 0.65f);
    public Ease stage2Ease = Ease.Linear;
    [Space]
    public float stage3ScaleUpTime = 0.3f;
    public Ease stage3ScaleEase = Ease.OutBack;
    [Space]
    public float stage3Time = 0.6f;
    public Ease stage3MoveEase = Ease.OutExpo;
    [HowinInspectorButton("测试","test")]
    public bool t;

    private bool isTest;


    private Vector2 backPos;

    public void test()
    {
        isTest = true;
        DoPackageSpriteAni((UIManagerExten.getRootCanvas().transform as RectTransform).sizeDelta);
    }
}
