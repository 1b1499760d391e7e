using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays a scale animation from startScale down to a target scale and can deactivate the object
/// when it finishes. All three entry points share one tween that is not auto-killed. DoAni builds
/// it once and replays it, while both PlayAni overloads defer through CoroutineHelper, then kill
/// and rebuild it toward scale 1.
/// </summary>
public class LtScaleAni : MonoBehaviour
{
	public void DoAni()
	{
		// The start scale is applied before replaying, so every replay starts from the same size.
		base.transform.localScale = Vector3.one * this.startScale;
		// An endScale of zero or below is replaced with 1.
		if (this.endScale <= 0f)
		{
			this.endScale = 1f;
		}
		if (this.twn != null)
		{
			// Restart replays the tween built on the first call, so later changes to endScale,
			// duration or mCurve only take effect after a PlayAni call replaces twn.
			this.twn.Restart(true);
		}
		else
		{
			this.twn = base.transform.DOScale(this.endScale, this.duration).SetEase(this.mCurve).SetAutoKill(false).OnComplete(delegate()
			{
				if (this.IsHideGo)
				{
					base.transform.gameObject.SetActive(false);
				}
			});
			this.twn.Play<Tween>();
		}
	}

	[ContextMenu("播放动画")]
	public void PlayAni()
	{
		base.transform.gameObject.SetActive(true);
		base.transform.localScale = Vector3.one * this.startScale;
		CoroutineHelper.StartYieldWaitFramesCallback(1f, delegate
		{
			// The previous tween is not auto-killed, so it is killed before it is replaced.
			if (this.twn != null)
			{
				this.twn.Kill(false);
			}
			// PlayAni targets scale 1 and ignores endScale.
			this.twn = base.transform.DOScale(1f, this.duration).SetEase(this.mCurve).SetAutoKill(false).OnComplete(delegate()
			{
				if (this.IsHideGo)
				{
					base.transform.gameObject.SetActive(false);
				}
			});
			this.twn.Play<Tween>();
		});
	}

	public void PlayAni(float delay)
	{
		base.transform.localScale = Vector3.one * this.startScale;
		CoroutineHelper.StartYieldWaitFramesCallback(1f, delegate
		{
			// The previous tween is not auto-killed, so it is killed before it is replaced.
			if (this.twn != null)
			{
				this.twn.Kill(false);
			}
			// The object is only activated once the delay has passed, so it stays in its current
			// active state, already set to startScale, while it waits.
			this.twn = base.transform.DOScale(1f, this.duration).SetEase(this.mCurve).SetDelay(delay).SetAutoKill(false).OnStart(delegate
			{
				base.transform.gameObject.SetActive(true);
			}).OnComplete(delegate
			{
				if (this.IsHideGo)
				{
					base.transform.gameObject.SetActive(false);
				}
			});
			this.twn.Play<Tween>();
		});
	}

	private Tween twn;

	public float duration = 0.3f;

	public float startScale = 3f;

	public float endScale = 1f;

	public AnimationCurve mCurve = new AnimationCurve();

	/// <summary>
	/// With the default of true, the object hides itself after each animation.
	/// </summary>
	public bool IsHideGo = true;
}
