/*
 * Holds inspector links inside the stage select prefab. StageSelectManager finds this component by
 * child name after spawning and passes it to the unlock manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectReferences : MonoBehaviour 
{
	public List<CustomButton> stageButtons;
	public List<CustomButton> stageBuyButtons;
	
	public CustomButton selectButton;
	public CustomButton okButton;
	public CustomButton noButton;
	
	public UIPanel panel;
	public UIPanel unlockStagePanel;
	public UIWrapContent wrap;

	public List<UILabel> stagePriceLabels;

	public UILabel coinsLabel;
	public UILabel revivePotsLabel;
}
