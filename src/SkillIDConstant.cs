using UnityEngine;

public class SkillIDConstant
{
	/// <summary>
	/// 死亡被动技能ID
	/// </summary>
	public const int PASSIVE_DEATH = 100;
	/// <summary>
	/// 待机被动技能ID
	/// </summary>
	public const int PASSIVE_IDLE = 101;
	/// <summary>
	/// 击倒被动技能ID
	/// </summary>
	public const int PASSIVE_KNOCK = 102;
	/// <summary>
	/// 移动被动技能ID
	/// </summary>
	public const int PASSIVE_WALK = 103;
	/// <summary>
	/// 僵直被动技能ID
	/// </summary>
	public const int PASSIVE_STUN = 104;

	/// <summary>
	/// These bound the contiguous passive ID range 100 to 104 above; a new passive ID outside it
	/// means moving these bounds.
	/// </summary>
	public const int PASSIVE_MIN = 100;
	public const int PASSIVE_MAX = 104;

    /// <summary>
    /// csv技能个数 逃课 用
    /// </summary>
    public const int CSV_SKILL_COUNT = 18;

}
