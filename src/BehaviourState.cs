/// <summary>
/// Base class for switchable behaviours: Active(bool) stores the flag first, then calls Begin when
/// switched on or End when switched off.
/// </summary>
public class BehaviourState
{
	protected bool	mActive			= false;

	public	BehaviourState() {}
	public	bool	Active() { return mActive; }
	public	void Active(bool bActive, AutoFight kAutoFight)
	{
		mActive	= bActive;

		if(bActive)
		{ Begin(kAutoFight); }
		else
		{ End(kAutoFight); }
	}

	public virtual void Begin(AutoFight kAutoFight)				{}
	public virtual void End(AutoFight kAutoFight)				{}
	public virtual void Update(AutoFight kAutoFight)			{}
}
