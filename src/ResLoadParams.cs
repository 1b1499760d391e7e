/*
 * Holds the position, scale, rotation, text and untyped user data that go with a resource load
 * request. The class has no behaviour of its own.
 */
using UnityEngine;

//资源加载参数
public class ResLoadParams
{
    public Vector3 pos;
    public Vector3 scale;
    public Quaternion rot;
    public string info;
    //user data
    public object userdata0;
    public object userdata1;
    public object userdata2;
    public object userdata3;
    public object userdata4;
    public object userdata5;
    //internal
    public uint _reqIndex;
    public int petInt;
    public string petData0;
    public string petData1;
}
