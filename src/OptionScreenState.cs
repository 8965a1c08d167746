/// <summary>
/// Menu state for the options screen. It forwards initialize, enable and disable to its manager,
/// and on enable it also starts menu music and hides the loading dialog shown by the previous
/// screen.
/// </summary>
public class OptionScreenState : KState<MenusSceneManager.State> 
{
	//normal variables
	public OptionScreenManager optionManager;

	//statics
	public static int transitionType;

	public override void KInitialize()
	{
		base.KInitialize();
		optionManager.KInitialize();
	}

	public override void KOnEnable()
	{
		base.KOnEnable();
		optionManager.KOnEnable();
		
		SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.MENU);
		
		EtceteraAndroid.hideProgressDialog();
		
	}

	public override void KOnDisable ()
	{
		base.KOnDisable ();
		optionManager.KOnDisable();
	}
	
}
