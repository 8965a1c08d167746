/*
 * Game scene state for the pause screen. It forwards initialize, enable and disable to its manager
 * and switches to pause music on enable; update and GUI only run the base behavior.
 */
using UnityEngine;

public class PauseMatchState : KState<GameSceneManager.State> 
{
	public PauseMatchManager pauseManager;

	public override void KInitialize()
	{
		base.KInitialize();
		pauseManager.KInitialize();
	}

	public override void KOnEnable()
	{
		base.KOnEnable();
		pauseManager.KOnEnable();

		SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.PAUSE);
	}
	
	public override void KOnDisable()
	{
		base.KOnDisable();
		pauseManager.KOnDisable();
	}

	public override void KUpdate()
	{
		base.KUpdate();
	}

	public override void KOnGUI()
	{
		base.KOnGUI ();
	}
}
