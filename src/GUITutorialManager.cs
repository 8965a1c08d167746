/*
 * Shows a tutorial image after an arcade match is set up, and hides it when the OK button is
 * pressed. KInitialize picks an image from the selected enemy index and opens the panel. The OK
 * handler that KOnEnable attaches closes the panel, records the close and raises onOkClicked. The
 * static isTutorialOpen flag lets other code see whether any tutorial panel is currently showing.
 */
using UnityEngine;
using System;

public class GUITutorialManager : MonoBehaviour
{
    // Variáveis Públicas
    public GameObject	tutorialPanel;
    public CustomButton	tutorialOkButton;
    public UITexture 	tutorialTexture;
    /// <summary>
    /// Set to true by the OK handler. From then on KInitialize will not reopen the panel on this
    /// instance.
    /// </summary>
    public bool wasClosed = false;
    /// <summary>
    /// Static, so every instance and other classes share one flag. It is set when either image is
    /// shown and cleared on OK.
    /// </summary>
    public static bool isTutorialOpen = false;
    public	Texture2D		tutorial1;
    public	Texture2D		tutorial2;
    
    /// <summary>
    /// Raised after the panel has been hidden and the flags updated, with this manager as the
    /// argument.
    /// </summary>
    public	event System.Action<GUITutorialManager>	onOkClicked;
    //---------------------------------------------------------------------
    public void KInitialize()
    {
        // Only arcade matches against enemy index 1 or 6 get a tutorial. Any other index leaves
        // the panel and flags untouched.
        if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE && wasClosed==false){
                if (MenusSceneManager.enemyIndex == 1)
                {
                    tutorialTexture.mainTexture = tutorial1;
                    tutorialPanel.gameObject.SetActive (true);
                    isTutorialOpen = true;
                }
                else if (MenusSceneManager.enemyIndex == 6)
                {
                    tutorialTexture.mainTexture = tutorial2;
                    tutorialPanel.gameObject.SetActive (true);
                    isTutorialOpen = true;
                }
        }
        
    }
    
    public void KOnEnable()
    {
        // Each call adds a new anonymous handler and nothing removes it, so KOnEnable should run
        // once per button.
        tutorialOkButton.onClick += delegate(string a) 
        {
            tutorialPanel.gameObject.SetActive(false);
            isTutorialOpen = false;
            wasClosed = true;
            // The null check avoids an exception when nothing has subscribed to onOkClicked.
            if(onOkClicked != null)
            {
                onOkClicked(this);
            }
        };
    }
}
