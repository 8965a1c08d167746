/*
 * Runs the in-match pause panel. KOnEnable shows the panel, refreshes the coin and revive potion
 * counts, sets the message toggle sprite and subscribes the buttons. KOnDisable hides the panel
 * and removes the same handlers, so repeated pauses do not stack them. Ending the session takes
 * two steps: the end button only opens a confirm panel, and ok reloads scene 0.
 */
using UnityEngine;

public class PauseMatchManager : MonoBehaviour 
{
	public UIPanel pausePanel;
	public UILabel coinsLabel;
	public UILabel revivePotsLabel;

	public GameObject confirmPanel;

	public CustomButton resumeButton;
	public CustomButton endSessionButton;
	public CustomButton okButton;
	public CustomButton noButton;		
	public CustomButton showTextButton;
	public UISprite showTextSprite;	

	public void KInitialize()
	{

	}
	
	public void KOnEnable()
	{
		pausePanel.gameObject.SetActive(true);
		UpdateCoinsLabel();

		if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.SHOW_INGAME_MESSAGES)==1)
			showTextSprite.spriteName = "in-game-text-on";
		else
			showTextSprite.spriteName = "in-game-text-off";
		
		resumeButton.onClick += ResumeButtonClicked;
		endSessionButton.onClick += EndSessionButtonClicked;
		noButton.onClick += NoButtonClicked;
		okButton.onClick += OkButtonClicked;
		showTextButton.onClick += ShowTextButtonClicked;
	}

	public void KOnDisable()
	{
			pausePanel.gameObject.SetActive(false);
			resumeButton.onClick -= ResumeButtonClicked;
			endSessionButton.onClick -= EndSessionButtonClicked;
			noButton.onClick -= NoButtonClicked;
			okButton.onClick -= OkButtonClicked;
			
			showTextButton.onClick -= ShowTextButtonClicked;
	}

	public void UpdateCoinsLabel()
	{
		// The n0 format prints whole numbers with the current culture's group separator, for
		// example 12345 as 12,345 under en-US.
		coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");	
		revivePotsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT).ToString("n0");	
	}

	void ResumeButtonClicked(string p_name)
	{		
		SoundManager.instance.PlayButtonPressSound();
		SoundManager._hasLoaded = false;

		KScene<GameSceneManager.State>.instance.ChangeToState(GameSceneManager.State.GAME_STATE);
	}
	
	void EndSessionButtonClicked(string p_name)
	{
		// Repeated taps while the confirm panel is open do nothing.
		if(confirmPanel.activeSelf)
			return;

		confirmPanel.SetActive(true);
	}

	void NoButtonClicked(string p_name)
	{
		if(confirmPanel.activeSelf)
			confirmPanel.SetActive(false);
	}

	void OkButtonClicked(string p_name)
	{	
		// This check keeps an ok tap from ending the match unless confirmation was asked for.
		if(confirmPanel.activeSelf)
		{
			SoundManager.instance.PlayButtonPressSound();
			SoundManager._hasLoaded  = false;
			Application.LoadLevel(0);
		}
	}

	void ShowTextButtonClicked(string p_name)
	{
		// Any stored value other than 0 counts as on here and toggles to 0, while KOnEnable shows
		// the on sprite only for exactly 1.
		if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.SHOW_INGAME_MESSAGES) == 0)
		{
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.SHOW_INGAME_MESSAGES, 1);
			showTextSprite.spriteName = "in-game-text-on";
		}
		else
		{
			PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.SHOW_INGAME_MESSAGES, 0);
			showTextSprite.spriteName = "in-game-text-off";	
		}
	}
}
