/*
 * Shows a text line in a pale yellow colour, turning it green when the caller asks.
 */
using UnityEngine;
using UnityEngine.UI;

public class LTPetBreakDes : MonoBehaviour 
{
	public Text mContent;

	public void RefreshContent(string pContent, bool pIsShowGreen = false)
	{
		mContent.color = new Color (245f / 255, 235f / 255, 138f / 255);
		if (mContent) {
			mContent.text = pContent;
		}
		
		if (pIsShowGreen) {
			mContent.color = Color.green;
		}
	}
}
