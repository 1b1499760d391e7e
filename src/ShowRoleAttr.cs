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
        // mText is found on the first enable; the attribute value is written on every enable.
        if (mText == null)
        {
            mText = GetComponent<Text>();
        }
        mText.text = Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(property.ToString()).ToString();
    }
}
