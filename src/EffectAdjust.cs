/*
 * Each time the object is about to render for a camera, writes its camera-space position and its
 * root's world scale into every material cached at Start.
 */
using UnityEngine;

public class EffectAdjust : MonoBehaviour 
{
    public bool isShareMat = true;

    private Material[] mats;
    private Transform mTransRoot;

    void Start()
    {
        mTransRoot = transform.root;
        Renderer _renderer = GetComponent<Renderer>();
        if (_renderer == null)
        {
            return;
        }
        if (isShareMat)
        {
            mats = _renderer.sharedMaterials;
        }
        else
        {
            // Per-renderer material copies, so the values set below stay off other objects.
            mats = _renderer.materials;
        }
        _renderer = null;
    }

    void OnWillRenderObject()
    {
        if ( mats == null )
        {
            return;
        }

        for (int i = 0; i < mats.Length; i++)
        {
            mats[i].SetVector("_Position", Camera.current.worldToCameraMatrix.MultiplyPoint(transform.position));
            // Root scale is passed with x and z swapped.
            mats[i].SetVector("_Scale", new Vector3(mTransRoot.lossyScale.z, mTransRoot.lossyScale.y, mTransRoot.lossyScale.x));
        }
    }
}
