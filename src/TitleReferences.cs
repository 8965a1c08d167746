/*
 * Holds the title prefab's six menu buttons so TitleScreenManager can read them after
 * instantiating the prefab.
 */
using UnityEngine;

public class TitleReferences : MonoBehaviour 
{
	//Reference
	public CustomButton 						arcadeButton;
	
	public CustomButton 						enduranceButton;
	
	public CustomButton 						storeButton;
	
	public CustomButton 						optionsButton;
	
	public CustomButton 						achievementsButton;
	
	public CustomButton 						leaderBoardsButton;
}
