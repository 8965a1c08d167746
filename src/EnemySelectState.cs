using UnityEngine;

/// <summary>
/// UI EnemySelect scene state (GUI and Scripts).
/// </summary>
public class EnemySelectState : KState<MenusSceneManager.State>
{
    /// <summary>
    /// Screen state that connects the selection, GUI and unlock managers.
    /// </summary>
    public int enemyIndex;
    
    /// <summary>
    /// The enemy select manager.
    /// </summary>
    public EnemySelectManager enemySelectManager;

    /// <summary>
    /// The enemy select gui manager.
    /// </summary>
    public EnemySelectGUIManager enemyGUIManager;

    /// <summary>
    /// The enemy select unlock manager.
    /// </summary>
    public EnemySelectUnlockManager enemyUnlockManager;
    
    /// <summary>
    /// Read by EnemySelectManager.KOnEnable as the entry slide type. The screen that opens this one
    /// sets it first.
    /// </summary>
    public static int transitionType;

    /// <summary>
    /// Initializes the object.
    /// </summary>
    public override void KInitialize()
    {
        base.KInitialize();
        // Subscribed once, in KInitialize. The subscription survives enable cycles because the
        // manager component itself persists.
        enemySelectManager.onEnemyClicked += delegate(EnemySelectManager p_enemySelectManager) 
        {
            enemyGUIManager.UpdateEnemyGUI();
            enemyUnlockManager.UpdateSelectButton();
        };
        enemySelectManager.KInitialize();
        enemyUnlockManager.KInitialize();
        enemyGUIManager.KInitialize();
    }

    /// <summary>
    /// Is this method is called whenever the state object is enabled.
    /// </summary>
    public override void KOnEnable()
    {
        base.KOnEnable();

        // Must run first, because it instantiates the prefab whose references the other managers
        // receive next.
        enemySelectManager.KOnEnable();
        enemyGUIManager.SetReferences(enemySelectManager.references);
        enemyUnlockManager.SetReferences(enemySelectManager.references);
        enemyUnlockManager.KOnEnable();
        enemyGUIManager.KOnEnable();

        SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.MENU);
        // Closes the loading dialog that the button handlers open before switching screens.
        EtceteraAndroid.hideProgressDialog();
    }

    /// <summary>
    /// This method is called whenever the state object is disabled.
    /// </summary>
    public override void KOnDisable()
    {
        base.KOnDisable();

        enemySelectManager.KOnDisable();
        enemyGUIManager.KOnDisable();
    }

    /// <summary>
    /// This method is tied to Unity's Update method.
    /// The method is called every frame.
    /// </summary>
    public override void KUpdate()
    {
        base.KUpdate();
    }

    /// <summary>
    /// This method is tied to Unity's OnGUI method.
    /// Use it for any DEBUG GUI.
    /// </summary>
    public override void KOnGUI()
    {
        base.KOnGUI();
    }
}
