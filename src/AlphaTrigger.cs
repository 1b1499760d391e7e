/*
 * Fades a set of renderers to a lower alpha while the main character stands within a horizontal
 * radius of this object, and makes them opaque again when the character leaves or this component
 * is destroyed. Awake gathers every shared material of the target renderers once and forces them
 * opaque. It also puts this object on the "Collider" layer and makes its collider a trigger.
 * Update then compares positions on the XZ plane each frame and writes to the materials only when
 * the inside/outside state flips.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlphaTrigger : MonoBehaviour
{

    [HowinInspectorLabel("检测半径")]
    public float hitRadius = 2;

    [HowinInspectorLabel("透明度")]
    public float alphaNum = 0.2f;

    [HowinInspectorLabel("Shader颜色名字")]
    public string colorName = string.Empty;

    /// <summary>
    /// An unset or empty list disables the component in Awake, so Update never runs.
    /// </summary>
    public Renderer[] targetList;

    /// <summary>
    /// Holds sharedMaterials, which are the material assets themselves, so an alpha change here
    /// shows on every renderer that uses them.
    /// </summary>
    List<Material> matList = new List<Material>();

    Transform mainChar;

    /// <summary>
    /// Position projected onto the ground plane: x keeps world x and y holds world z. It is taken
    /// once in Awake, so moving this object later does not move the check.
    /// </summary>
    Vector2 selfPos;
    Vector2 mainPos;

    void Awake()
    {
        if (targetList == null || targetList.Length == 0)
        {
            enabled = false;
            return;
        }

        selfPos = Vector2.zero;
        selfPos.x = transform.position.x;
        selfPos.y = transform.position.z;

        mainPos = Vector2.zero;

        matList.Clear();
        for (int i = 0; i < targetList.Length; i++)
        {
            if (targetList[i] != null)
            {
                Material[] mats = targetList[i].sharedMaterials;
                if (mats != null && mats.Length > 0)
                {
                    matList.AddRange(mats);
                }
            }
        }
        
        SetMaterialAlpha(1);

        gameObject.layer = LayerMask.NameToLayer("Collider");
        Collider collider = gameObject.GetComponent<Collider>();
        if (collider != null)
        {
            collider.isTrigger = true;
        }
    }

    /// <summary>
    /// isAlpha remembers the current faded state, so SetMaterialAlpha runs only on transitions and
    /// not every frame.
    /// </summary>
    bool isAlpha = false;
    bool isDestroy = false;

    void Update()
    {
        if (isDestroy)
        {
            return;
        }

        // The character is looked up lazily because it may not exist yet when this object wakes.
        if (mainChar == null && sdGameLevel.instance.mainChar != null)
        {
            mainChar = sdGameLevel.instance.mainChar.transform;
        }

        if (mainChar == null)
        {
            return;
        }

        mainPos.x = mainChar.position.x;
        mainPos.y = mainChar.position.z;
        
        // Example: self at (0,0) and character at (1,1.5) are about 1.80 apart, which is less than
        // the default radius of 2, so the materials fade to alphaNum.
        if (Vector2.Distance(selfPos, mainPos) < hitRadius)
        {
            if (!isAlpha)
            {
                isAlpha = true;
                SetMaterialAlpha(alphaNum);
            }
        }
        else
        {
            if (isAlpha)
            {
                isAlpha = false;
                SetMaterialAlpha(1);
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Vector3 pos = transform.position;
        Vector3 tmpPos;
        Vector3 lastPos = pos;
        for (int i = 0; i < 360; i += 20)
        {
            tmpPos = pos + Quaternion.AngleAxis(i * 20, Vector3.up) * (hitRadius * Vector3.forward);
            Gizmos.DrawLine(lastPos, tmpPos);

            lastPos = tmpPos;
        }
    }

    /// <summary>
    /// For each material the first matching colour property wins: "_Color", then "_MainColor", then
    /// the inspector-supplied colorName. Only the alpha channel changes and RGB is kept.
    /// </summary>
    void SetMaterialAlpha(float val)
    {
        for (int i = 0; i < matList.Count; i++)
        {
            Material mat = matList[i];
            if (mat != null)
            {
                if (mat.HasProperty("_Color"))
                {
                    Color color = mat.GetColor("_Color");
                    color.a = val;
                    mat.SetColor("_Color", color);
                }
                else if (mat.HasProperty("_MainColor"))
                {
                    Color color = mat.GetColor("_MainColor");
                    color.a = val;
                    mat.SetColor("_MainColor", color);
                }
                else if (!string.IsNullOrEmpty(colorName))
                {
                    Color color = mat.GetColor(colorName);
                    color.a = val;
                    mat.SetColor(colorName, color);
                }
            }
        }
    }

    void OnDestroy()
    {
        // The flag makes any later Update return early. Restoring to 1 leaves the shared materials
        // opaque after this object is gone.
        isDestroy = true;

        SetMaterialAlpha(1);
    }
}
