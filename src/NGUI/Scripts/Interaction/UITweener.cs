using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction dictates whether the tween is playing forward, or in reverse.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are the signs -1 and +1, with Toggle as 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do if the tweening object is disabled?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values mirror Direction, so each matches the direction it names.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do if the tweening object is disabled?
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
