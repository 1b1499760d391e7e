/*
 * Gives PlayMaker state machines public methods on a MonoBehaviour that drive game systems. They
 * cover the main camera of sdGameLevel.instance (fade, save and restore pose, enable), the fight
 * UI, boss movie scenes, the partner panel's skill-movie button and keyed one-shot sounds. Most
 * methods reach global singletons directly instead of holding references. The component keeps only
 * two pieces of state: the camera pose that MainCameraRecord saves for MainCameraRecordReset, and
 * the start time that MovieSceneEnable's show call stores for its hide call.
 */
using System;
using UnityEngine;

/// <summary>
/// 方便playmaker调用的GameObject绑定类
/// </summary>
public class PlaymakerGameControl : MonoBehaviour
{
    /// <summary>
    /// Zero and identity until MainCameraRecord runs; resetting before any record moves the camera
    /// to the origin with no rotation.
    /// </summary>
    Vector3 cameraSavePos = Vector3.zero;
    Quaternion cameraSaveRotate = Quaternion.identity;

    /// <summary>
    /// 镜头衰减，有闪烁效果
    /// </summary>
    public void MainCameraFace(int type , float durationVal)
    {
        // The int is cast straight to HowinCameraFadeType, so callers pass the enum's numeric
        // value.
        HowinInstanceMono<HowinCameraFade>.Instance.Fade((HowinCameraFadeType)type, durationVal, null);
    }

    /// <summary>
    /// 记录摄像机坐标
    /// </summary>
    public void MainCameraRecord()
    {
        /// 记录摄像机
        Transform trans = sdGameLevel.instance.mainCamera.transform;
        // A later call overwrites the saved pose; only one pose is kept.
        cameraSavePos = trans.position;
        cameraSaveRotate = trans.rotation;
    }

    /// <summary>
    /// 让摄像机回到记录的位置和旋转
    /// </summary>
    public void MainCameraRecordReset()
    {
        ////让摄像机回到之前的位置
        Transform trans = sdGameLevel.instance.mainCamera.transform;

        trans.position = cameraSavePos;
        trans.rotation = cameraSaveRotate;
    }

    /// <summary>
    /// 拿到摄像机位置
    /// </summary>
    public Vector3 GetMainCameraPos()
    {
        // The getters fall back to zero or identity when there is no level instance. The record,
        // reset and enable methods make no such check and need sdGameLevel.instance to exist.
        if (sdGameLevel.instance != null)
            return sdGameLevel.instance.mainCamera.transform.position;

        return Vector3.zero;
    }

    /// <summary>
    /// 拿到摄像机旋转
    /// </summary>
    public Quaternion GetMainCameraRot()
    {
        if (sdGameLevel.instance != null)
            return sdGameLevel.instance.mainCamera.transform.rotation;

        return Quaternion.identity;
    }

    /// <summary>
    /// 拿取角色坐标
    /// </summary>
    public Vector3 GetPlayerPos()
    {
        // The character is checked as well, since a level can exist before its main character
        // does.
        if (sdGameLevel.instance != null && sdGameLevel.instance.mainChar != null)
            return sdGameLevel.instance.mainChar.transform.position;

        return Vector3.zero;
    }

    /// <summary>
    /// 激活关闭主摄像机
    /// </summary>
    /// <param name="show"></param>
    public void MainCameraEnable(bool show) 
    {
        // Only the Camera component is switched, so the camera object and its scripts stay active.
        Camera mainCamera = sdGameLevel.instance.mainCamera.CameraCom;
        if (mainCamera != null)
        {
            mainCamera.enabled = show;
        }
    }

    /// <summary>
    /// 显示战斗ui
    /// </summary>
    public void UIFightEnable(bool show)
    {
        sdUICharacter fightUI = Singleton<sdUICharacter>.Instance;
        if (fightUI != null)
        {
            fightUI.ShowFight(show);
        }
    }

    /// <summary>
    /// boss剧情，强制隐藏战斗ui
    /// </summary>
    private long movieSceneStartTime = 0;
    public void MovieSceneEnable(bool show)
    {
        // show true starts the movie: visible becomes false, which stops the camera following the
        // main character and hides the finger object and fight UI. bBossMovie keeps the unflipped
        // flag.
        bool visible = !show;
        sdGameLevel.instance.mainCamera.MainCharFollow = visible;
        sdGameLevel.instance.SetFingerObjectActive(visible);
        Singleton<sdUICharacter>.Instance.ShowFight(visible);
        Singleton<sdUICharacter>.Instance.bBossMovie = show;

        if (show)
        {
            Singleton<LevelScoreManager>.Instance.IsFight = false;
            // DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds.
            movieSceneStartTime = System.DateTime.Now.Ticks / 10000000;
        }
        else
        { 
            Singleton<LevelScoreManager>.Instance.IsFight = true;
            GameObject fightUiObj = Singleton<sdUICharacter>.Instance.GetFightUi();
            if (fightUiObj != null)
            {
                sdFightUi fightUi = fightUiObj.GetComponent<sdFightUi>();
                if (fightUi != null)
                {
                    // Adds the movie's length in whole seconds to combo time. For example, a start
                    // at 1000 s and an end at 1012 s gives AddComboTime(12). If the movie was
                    // never shown, the start is 0 and the whole seconds count is added.
                    fightUi.AddComboTime(System.DateTime.Now.Ticks / 10000000 - movieSceneStartTime);
                }
            }
        }
    }


    public bool IsNewLevel(int levelID)
    {
        return false;
    }

    public bool IsRookieGuidanceInGame()
    {
        return Singleton<LTRookieGuideManager>.Instance.IsGuideGame();
    }

    /// <summary>
    /// 强制隐藏或者显示播放技能剧情按钮
    /// </summary>
    public void SetPlaySkillMovieButtonActive(bool isActive)
    {
        if(RPGPanelBase<LTPartnerUI>.instance != null)
        {
            Transform tf = RPGPanelBase<LTPartnerUI>.instance.getPanelObject("skillMovieButton");
            if(tf != null)
            {
                // Sorting override is turned off before the toggle so the button sorts with its
                // parent canvas.
                if (tf.GetComponent<Canvas>() != null)
                    tf.GetComponent<Canvas>().overrideSorting = false;
                tf.gameObject.SetActive(isActive);
            }
        }
    }

    /// <summary>
    /// 尝试推送当前宠物
    /// </summary>
    public void TryPushCurrentPet()
    {
        // Only an active and enabled panel is asked to push its pet.
        if (RPGPanelBase<LTPartnerUI>.instance != null && RPGPanelBase<LTPartnerUI>.instance.isActiveAndEnabled)
        {
            RPGPanelBase<LTPartnerUI>.instance.TryPushCurrentPet();
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="targetAudioSources"></param>
    /// <param name="clipKey"></param>
    public void PlayAudio(GameObject targetAudioSources, string clipKey)
    {
        if (QualityManager.HideSound) { return; }

        AudioSource audio =  targetAudioSources.GetComponent<AudioSource>();
        if (audio == null)
        {
            Debug.LogError("PlayMaker播放声音对象上没有AudioSource");
            return;
        }
        
        string ClipPath = string.Empty;
        if (SoundListForPlayMaker.instance != null)
        { ClipPath = SoundListForPlayMaker.instance.getSoundPathByKey(clipKey); }

        // An empty path is logged but still handed to SoundPool.PlayOneShot.
        if (string.IsNullOrEmpty(ClipPath))
        {
            Debug.LogError("SoundListForPlayMaker key or value is null :" + clipKey);
        }

        Singleton<SoundPool>.Instance.PlayOneShot(audio, ClipPath);
    }
}
