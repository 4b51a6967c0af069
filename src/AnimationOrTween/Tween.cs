using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween-based animation should play.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Defines the way animations behave when they finish playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values line up with Direction: -1 pairs with Reverse, 1 with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Describes how animation should behave when OnEnable event gets triggered.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
