/*
 * Stages the shared part of a boss entrance movie. SetTarget freezes the level's monsters, the
 * main character and its retainer in the idle and limit-skill states, hides the fight UI, finger
 * object, pet HP bar and target effects, and stops the camera from following the main character.
 * Subclasses later call MovieSceneEnd1 to undo those states and the camera and UI changes, then
 * MovieSceneEnd2 to restore target effects, clear the boss-movie flag and add the elapsed time to
 * the combo timer. SetTarget must run first, because both end methods use the area and start time
 * it stores.
 */
using UnityEngine;
using HeaderProto;

public class BaseMovieScene : MonoBehaviour {
	sdLevelArea levelArea;
	protected Camera mMainCamera;
	long m_StartTime;
	
	
	
	protected virtual void Awake()
	{
	}
	
	protected virtual bool PreStart()
	{
		return true;		
	}
	
	public virtual void SetTarget(GameObject obj, sdLevelArea area)
	{
		// boss出场电影表现
		Singleton<LevelScoreManager>.Instance.IsFight = false;
		// DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds;
		// MovieSceneEnd2 subtracts this value to get the movie's length.
		m_StartTime  = System.DateTime.Now.Ticks / 10000000;
		Singleton<sdUICharacter>.Instance.bBossMovie = true;
		levelArea = area;
		mMainCamera = sdGameLevel.instance.mainCamera.CameraCom;
		sdGameLevel.instance.SetFingerObjectActive(false);
		SetTargetEffectVisible(false);
		// The same two states are removed in MovieSceneEnd1, so both arrays must stay in step.
		HeaderProto.ECreatureActionState[] state = new HeaderProto.ECreatureActionState[]{
			HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_IDLE,
			HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_LIMIT_SKILL
		};
		levelArea.SetMonsterStatus(state, true);// 设置场景中的instance的状态,使他们出场时境界面不动,放技能吧
		sdActorInterface pet = sdGameLevel.instance.mainChar.Retainer;
		for (int i=0;i<state.Length;i++) {
			if (pet != null) pet.AddDebuffState(state[i]);//设置出场的主角新形象状态
			sdGameLevel.instance.mainChar.AddDebuffState(state[i]);
		}
		// 宠物血条隐藏
		if (pet != null && pet.actorType == ActorType.AT_Pet) {
			((sdGameMonster)pet).DeactiveHPUI();
		}
		sdGameLevel.instance.mainCamera.MainCharFollow = false;//主角去掉相机的特别控制
		
		Singleton<sdUICharacter>.Instance.HideFightUi();
	}
	
	private void SetTargetEffectVisible(bool bVisible)
	{
		if (sdGameLevel.instance.mainChar != null && sdGameLevel.instance.mainChar.TargetEffectTarget != null) {
			// Movie is set to the inverse of bVisible, so passing false hides the effect by
			// setting Movie to true.
			sdGameLevel.instance.mainChar.TargetEffectTarget.Movie = !bVisible;
		}
		sdActorInterface pet = sdGameLevel.instance.mainChar.Retainer;
		if (pet != null && pet.actorType == ActorType.AT_Pet && ((sdGameMonster)pet).TargetEffectTarget != null) {
			((sdGameMonster)pet).TargetEffectTarget.Movie = !bVisible;
		}
	}
	
	protected void MovieSceneEnd1()
	{
		// boss出场电影表现
		HeaderProto.ECreatureActionState[] state = new HeaderProto.ECreatureActionState[] {
			HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_IDLE,
			HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_LIMIT_SKILL
		};
		levelArea.SetMonsterStatus(state, false);// 恢复场景中的instance的状态
		sdActorInterface pet = sdGameLevel.instance.mainChar.Retainer;
		for (int i = 0; i < state.Length; i++) {
			if (pet != null) pet.RemoveDebuffState(state[i]);//恢复主角状态
			sdGameLevel.instance.mainChar.RemoveDebuffState(state[i]);
		}
		sdGameLevel.instance.mainCamera.MainCharFollow = true;//恢复相机跟随主角
		sdGameLevel.instance.SetFingerObjectActive(true);
		// 宠物血条恢复
		if (pet != null && pet.actorType == ActorType.AT_Pet) {
			((sdGameMonster)pet).ActiveHPUI();
		}

		Singleton<sdUICharacter>.Instance.ShowFight(true);
	}
	
	
	protected void MovieSceneEnd2()
	{
		// boss出场电影表现
		SetTargetEffectVisible(true);
		Singleton<sdUICharacter>.Instance.bBossMovie = false;
		GameObject obj = Singleton<sdUICharacter>.Instance.GetFightUi();
		if (obj != null) {
			sdFightUi comp = obj.GetComponent<sdFightUi>();
			if (comp != null) {
				// This is the whole-second difference since SetTarget; for example, a start of 100
				// and a current value of 104 add 4 to the combo time.
				comp.AddComboTime(System.DateTime.Now.Ticks / 10000000-m_StartTime);
			}
		}
		Singleton<LevelScoreManager>.Instance.IsFight = true;
	}
}
