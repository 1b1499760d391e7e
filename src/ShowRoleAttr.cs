using UnityEngine;
using UnityEngine.UI;

public class ShowRoleAttr : MonoBehaviour
{
    Text mText;
    public PropertyIndex property = PropertyIndex.AtkDmgMax;
	// Use this for initialization
	void Start () {
	
	}

    public void OnEnable() {
        // mText is set on the first enable, so the attribute value is written only once.
        if (mText == null)
        {
            mText = GetComponent<Text>();
            mText.text = Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(property.ToString()).ToString();
        }
    }
}
