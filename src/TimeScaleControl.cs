/*
 * Moves Time.timeScale toward a target at a set rate per unscaled second, one step per Update
 * call, with pause, a fixed global override that blocks the ramp, and a reset.
 */
using UnityEngine;

public class TimeScaleControl : Singleton<TimeScaleControl> {

	bool needUpdate = false;
	bool isStopAll = false;
	float preScale = -1f;
	float toScale;
	float ScaleChangeVelocity;
	bool isUpdate = false;

	public void UpdateBulletTime(float bulletTimeScale,float BulletTimeVelocity)
	{
		preScale = Time.timeScale;
		toScale = bulletTimeScale;
		ScaleChangeVelocity = BulletTimeVelocity;
		isUpdate = true;
		needUpdate = true;
	}

	public void SetPause(bool isPause)
	{
		if (isPause)
		{
			if (isUpdate)
			{
				needUpdate = true;
			}
			isUpdate = false;
			Time.timeScale = 0;
		}
		else
		{
			// Resume at the last scale reached or set, or 1 if no ramp has run yet.
			Time.timeScale = (preScale == -1f) ? 1f : preScale;

			// needUpdate is cleared only by ResetTimeScale, so once a ramp has started, any
			// unpause reruns Update, which stops at once if the target was already reached.
			if (needUpdate)
			{
				isUpdate = true;
			}
		}
	}

	public void SetGlobalTimeScale(float timeScale)
	{
		isStopAll = true;
		Time.timeScale = timeScale;
		preScale = timeScale;
	}

	public void ResetTimeScale()
	{
		isStopAll = false;
		Time.timeScale = 1f;
		preScale = 1f;
		isUpdate = false;
		needUpdate = false;
	}
	
	public void Update()
	{
		if (isStopAll || !isUpdate)
		{
			return;
		}
		bool isStartLarge = (toScale - Time.timeScale) > 0;
		// Example: from 1 toward 0.2 at velocity 2 with unscaled delta 0.1, the scale drops by 0.2
		// to 0.8; the clamp keeps it between 0 and 100.
		Time.timeScale = Mathf.Clamp(Time.timeScale + (isStartLarge ? 1 : -1) * Time.unscaledDeltaTime * ScaleChangeVelocity, 0f, 100f);
		//如果过了目标值
		if ( ((toScale - Time.timeScale)  > 0 ? 1 : 0) != (isStartLarge? 1:0) )
		{
			// A step that overshoots snaps to the target; when ramping up, landing exactly on it
			// also takes this branch.
			Time.timeScale = toScale;
		}
		preScale = Time.timeScale;
		if (Time.timeScale == toScale)
		{
			isUpdate = false;
		}
	}
}
