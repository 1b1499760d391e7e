/*
 * Click handler that loads the test panel with its content shown.
 */
using UnityEngine;

public class TestWndEnterScript : MonoBehaviour {

    public void OnClick()
    {
        TestWnd.init(true);
    }
}
