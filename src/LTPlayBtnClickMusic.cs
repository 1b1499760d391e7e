/*
 * Plays a UI sound whenever the Button on the same GameObject is clicked. It subscribes in Awake
 * and unsubscribes in OnDestroy, and does nothing if no Button is found.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按钮点击音效
/// </summary>
public class LTPlayBtnClickMusic : MonoBehaviour {

    private Button mBtn;
    /// <summary>
    /// 按钮点击音效路径
    /// </summary>
    public string BtnMusicPath = string.Empty;

	public void Awake(){
		mBtn = GetComponent<Button> ();
        if (mBtn != null)
        {
            mBtn.onClick.AddListener(OnPlayMusic);
        }
	}

	public void OnDestroy(){
		if (mBtn != null) {
			mBtn.onClick.RemoveListener (OnPlayMusic);
		}
	}

    private void OnPlayMusic()
    {
        // A null or empty path skips playback.
        if (!string.IsNullOrEmpty(BtnMusicPath))
        { //播放音效
            Singleton<LTPlayUISoundMgr>.Instance.PlayBtnAudioSource(BtnMusicPath);
        }
    }
}
