/*
 * Holds the controls of the instantiated enemy select prefab, so the managers can bind them by
 * field after instantiating; it sits on the child found under that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySelectReferences : MonoBehaviour
{
    /// <summary>
    /// Order matters: the managers index it by enemyIndex-1, three to a row.
    /// </summary>
    public List<CustomButton> enemyButtons;
    public List<CustomButton> enemyBuyButtons;
    public CustomButton backButton;
    public CustomButton continueButton;
    public CustomButton storeButton;
    public CustomButton upButton;
    public CustomButton downButton;
    public CustomButton okButton;
    public CustomButton noButton;
    public List<UIPanel> scrollViews;
    public UIPanel mainPanel;
    public UIPanel unlockEnemyPanel;
    public UIWrapContent wrap;
    public List<UILabel> enemyPriceLabels;
    public UILabel highScoreLabel, coinsLabel, revivePotsLabel, enemyLevelLabel;
    public UITexture blubotNameTexture, dragekNameTexture, floorStormerNameTexture, galborNameTexture, mechilopodNameTexture, crusherkNameTexture, enemyTierTexture1, enemyTierTexture2, enemyTierTexture3, weaknessTexture;
}
