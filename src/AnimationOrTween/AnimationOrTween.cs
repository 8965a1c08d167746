/*
 * Declares the option sets for playback: the input events that can trigger it, a signed direction,
 * and whether to enable before or disable after playing.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	}

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, with Toggle as 0 between them.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1
	}
	
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}
}
