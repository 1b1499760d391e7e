/*
 * On start, fills the attached UI Text with a configured string looked up by strId.
 */
using UnityEngine;



public class sdShowText : MonoBehaviour 
{
	public string strId = string.Empty;
	public string format = string.Empty;

	void Start () 
	{
		string showStr = string.Empty;

		// A non-empty format must hold a {0} slot for the looked-up string.
		if (format != string.Empty)
		{
			showStr = string.Format( format, sdConfDataMgr.Instance().GetShowStr( strId));
		}
		else
		{
			showStr = sdConfDataMgr.Instance().GetShowStr( strId);
		}

		GetComponent<UnityEngine.UI.Text>().text = showStr;
	}
}
