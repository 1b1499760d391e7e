/*
 * Moves this object's local Y by speed units per second and wraps it back toward minY after it
 * passes maxY, giving an endless scroll.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class LineMoveControl : MonoBehaviour
{
    [HowinInspectorLabel("起始坐标")]
    public float minY = 0;

    [HowinInspectorLabel("结束坐标")]
    public float maxY = 100;

	[HowinInspectorLabel("移动速度")]
	public float speed = 10;

    public static bool isStop = false;

    public void SetStop(bool isStop)
    {
        LineMoveControl.isStop = isStop;
    }

    Transform tr;
    float currY;
    Vector3 posVec;
    
    void Awake()
    {
        tr = transform;

        posVec = tr.localPosition;
		currY = posVec.y;
    }

    void Update()
    {
        UpdateY(Time.deltaTime);

		posVec.y = currY;
		tr.localPosition = posVec;
    }

    void UpdateY(float dt)
    {
        currY += speed * dt;
        // The wrap keeps the overshoot: with minY 0 and maxY 100, a currY of 102 becomes 2.
        if ((speed > 0 && currY >= maxY) || (speed < 0 && currY <= maxY))
        {
			currY = currY - maxY + minY;
        }
    }
}
