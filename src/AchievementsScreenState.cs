/*
 * Ties the achievements screen into the menu state machine by forwarding initialize, enable and
 * disable to its manager, and on enable it starts the menu music and closes the loading dialog.
 * The dialog was opened by a button of the previous screen.
 */
using UnityEngine;

public class AchievementsScreenState : KState<MenusSceneManager.State> {

    #region variables

    public AchievementsScreenManager achievementsScreenManager;

    /// <summary>
    /// Set by the screen that switches here and read by the manager on enable to pick the entry
    /// slide.
    /// </summary>
    public static int transitionType;
	#endregion variables

	#region KGameCore functions

	public override void KInitialize()
	{
		base.KInitialize();
		achievementsScreenManager.KInitialize();
	}

	public override void KOnEnable()
	{
		base.KOnEnable();
		achievementsScreenManager.KOnEnable();
        SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.MENU);
        EtceteraAndroid.hideProgressDialog();
	}

	public override void KOnDisable()
	{
		base.KOnDisable();
        achievementsScreenManager.KOnDisable();
	}

	public override void KUpdate()
	{
		base.KUpdate ();
	}

	public override void KOnGUI()
	{
		base.KOnGUI();
	}

	#endregion KGameCore functions
}
