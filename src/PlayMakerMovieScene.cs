/*
 * Two boss entrance players are built on BaseMovieScene. PlayMakerMovieScene enables a PlayMaker
 * state machine in SetTarget and relies on it to call PlayMakerMovieComplete, which runs both end
 * steps and disables the machine again. sdMovieScene moves the camera to a pose relative to the
 * boss, plays the boss's entrance clip and audio, and counts down in Update. It then chains fades:
 * after the first fade it restores the camera and runs MovieSceneEnd1, and after the second fade
 * it runs MovieSceneEnd2.
 */
using UnityEngine;
using HeaderProto;

public class PlayMakerMovieScene : BaseMovieScene
{
	[HowinInspectorLabel("PlayMaker控制器")]
	public PlayMakerFSM fsm;
	
	private void Awake()
	{
		if (fsm != null)
			fsm.enabled = false;
	}

	public override void SetTarget(GameObject obj, sdLevelArea area)
	{
		base.SetTarget(obj, area);
		if (fsm != null)
			fsm.enabled = true;


	}
	
	/// <summary>
	/// PlayMaker回调，电影播放结束
	/// </summary>
	public void PlayMakerMovieComplete()
	{
		MovieSceneEnd1();
		MovieSceneEnd2();
		if (fsm != null)
			fsm.enabled = false;
	}
}

public class sdMovieScene : BaseMovieScene {
	/// <summary>
	/// A value of 0 means idle, and Update does nothing; 1 means m_fTime is counting down to the
	/// closing fade.
	/// </summary>
	int mnStage;
	GameObject mBoss;
	[HowinInspectorLabel("淡入时间")]
	public float fadeTime = 0.5f;
	
	sdGameMonster gameMonster;
	Vector3 cameraSavePos = Vector3.zero;
	Quaternion cameraSaveRotate = Quaternion.identity;
	Quaternion bossSaveRotate = Quaternion.identity;
	float m_fTime;

	public string mbornAnimNext;
	public string mbornAudio;
	bool bReSetCamera = true;
	float animLength = 2;
	
	[HowinInspectorLabel("相机位置")]
	public Vector3 cameraPos;
	[HowinInspectorButton("设置相机","SetCameraTr")]
	[HowinInspectorLabel("相机旋转")]
	public Quaternion cameraRot;
	bool bPlayShowAnimation;// 循环中不断触发 flag
	
	protected  override void Awake()
	{
		// Registers PreStart with the resource manager so the entrance audio is preloaded before
		// the movie plays.
		Singleton<ResourceMgr>.Instance.AddPreStart(PreStart);
	}
	
	protected override  bool PreStart()
	{
		base.PreStart();
		if (mbornAudio!=null && mbornAudio.Length > 0) {
			Singleton<SoundPool>.Instance.PreLoad(mbornAudio);
		}
		return true;
	}
	
	public override void SetTarget(GameObject obj, sdLevelArea area)
	{
		mBoss = obj;
		// boss出场电影表现
		base.SetTarget(obj, area);
		// 保持朝向
		bossSaveRotate = mBoss.transform.rotation;
		cameraSavePos = mMainCamera.transform.position;
		cameraSaveRotate = mMainCamera.transform.rotation;
		// 过场动画
		if (mbornAnimNext != null && mbornAnimNext.Length > 0) {
			bPlayShowAnimation = true;
			gameMonster = mBoss.GetComponent<sdGameMonster>();
		}
		// 调整相机位置为Movie
		mMainCamera.transform.position = mBoss.transform.rotation * cameraPos + mBoss.transform.position;
		mMainCamera.transform.rotation = cameraRot * mBoss.transform.rotation;
		// 展示动画
		if (bPlayShowAnimation && gameMonster != null){
			AnimationState state = gameMonster.AnimController[mbornAnimNext];
			if (state != null) {
				animLength = state.length;
				state.wrapMode=WrapMode.Once;
				state.layer=10;
				gameMonster.AnimController.Play(mbornAnimNext, PlayMode.StopAll);
				gameMonster.AnimController.PlayQueued("idle01",QueueMode.CompleteOthers);
			}
			if (mbornAudio!=null && mbornAudio.Length > 0) {
				gameMonster.PlayAudio(mbornAudio);
			}
			
			bPlayShowAnimation = false;
		}
		// The closing fade starts fadeTime before the clip ends; for example, a 2-second clip with
		// fadeTime 0.5 gives 1.5 seconds.
		m_fTime = animLength - fadeTime;
		mnStage = 1;
		// 镜头淡入
		HowinInstanceMono<HowinCameraFade>.Instance.FadeOut(fadeTime, null);
	}
	
	private void SetCameraTr()
	{
		if (mMainCamera == null) {
			mMainCamera = GameObject.Find("@MainCamera").GetComponent<Camera>();
		}
		if (mBoss == null) {
			mBoss = gameObject;
		}
		mMainCamera.transform.position = mBoss.transform.rotation * cameraPos + mBoss.transform.position;
		mMainCamera.transform.rotation = cameraRot * mBoss.transform.rotation;
	}
	
	void OnDrawGizmosSelected()
	{
		if (mBoss == null) {
			mBoss = gameObject;
		}
		Vector3 pos = cameraPos + mBoss.transform.position;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(pos, pos + cameraRot * Vector3.right * 4);
		Gizmos.color = Color.green;
		Gizmos.DrawLine(pos, pos + cameraRot * Vector3.up * 4);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(pos, pos + cameraRot * Vector3.forward * 4);
		Gizmos.color = Color.white;
		Gizmos.DrawLine(pos, pos + cameraRot * Vector3.one * 16);
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(pos, Vector3.one);
	}
	
	// 电影镜头动画
	// Update is called once per frame
	void Update () {
		if (mnStage == 0) {
			return;
		}
		float tDeltaTime = Time.deltaTime;
		if (mnStage == 1){
			m_fTime -= tDeltaTime;
			if (m_fTime <= 0) {
				// The stage is reset before the fade so the callback is requested only once.
				mnStage = 0;
				HowinInstanceMono<HowinCameraFade>.Instance.FadeIn(fadeTime,FadeEnd1);
			}
		}
	}
	
	private void FadeEnd1()
	{
		mMainCamera.transform.position = cameraSavePos;
		mMainCamera.transform.rotation = cameraSaveRotate;
		MovieSceneEnd1();
		HowinInstanceMono<HowinCameraFade>.Instance.FadeOut(fadeTime, FadeEnd2);
	}
	
	private void FadeEnd2()
	{
		MovieSceneEnd2();
	}
}
