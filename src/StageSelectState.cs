/// <summary>
/// Menu state for stage selection, tying the scrolling selector to the unlock manager. KInitialize
/// hooks the selection event so the select button refreshes after each snap or tap. KOnEnable must
/// spawn the selector's prefab before passing its references to the unlock manager.
/// </summary>
public class StageSelectState : KState<MenusSceneManager.State> 
{
	//normal variables
	public StageSelectManager scrollViewManager;
	public StageSelectUnlockManager stageUnlockManager;

	//statics
	public static int transitionType;
	

	public override void KInitialize()
	{
		base.KInitialize();
		scrollViewManager.onStageSelected += delegate(StageSelectManager p_stageManager) 
		{ 
			stageUnlockManager.UpdateSelectButton();
		};
		scrollViewManager.KInitialize();
		stageUnlockManager.KInitialize();

	}

	public override void KOnEnable()
	{
		base.KOnEnable();
		scrollViewManager.KOnEnable();
		stageUnlockManager.SetReferences(scrollViewManager.references);
		stageUnlockManager.KOnEnable();

		SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.MENU);
	}

	public override void KOnDisable ()
	{
		base.KOnDisable ();	
		scrollViewManager.KOnDisable();
	}
	
	public override void KUpdate()
	{
		base.KUpdate();
		scrollViewManager.KUpdate();	
	}

}
