/*
 * Hub of the game scene's HUD. It passes its lifecycle calls (KInitialize, KUpdate, KOnEnable,
 * KOnDisable) on to the child GUI components. Its wrapper methods pass bar fractions, points,
 * sprite paths, flashes, damage labels, the end-of-match fade and messages to the matching
 * component. It owns the points label and, in endurance matches, the highscore label, and raises
 * the tutorial's OK click again as its own event. Pause clicks are ignored while the end-game fade
 * runs.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {
    public CustomButton pauseButton;

    public GUITimeBarManager timeBarManager;
    public GUIDamageLabelsManager damageLabelManager;
    public GUIPlayerHealthBarManager playerHealthBarManager;
    public GUIPlayerWeaponSprite playerWeaponSprite;
    public GUIEnemyHealthBarManager enemyHealthBarManager;
    public GUISpecialBarManager specialBarManager;
    public GUIEnemySprite enemySprite;
    public GUIPlayerSprite playerSprite;
    public GUIBackGround background;
    public GUIFlashManager flashManager;
    public GUIEndGameFade endGameFade;
    public GUIInGameMessagesManager massageManager;
    public GUITutorialManager tutorialManager;

    public UILabel pointsLabel;
    public UILabel highscoreLabel;
    /// <summary>
    /// Holds the last value passed to ChangePoints; KInitialize resets it to 0.
    /// </summary>
    private float _points;

    public event System.Action<GUIManager> onTutorialOkClicked;

    public void KInitialize() {
        _points = 0;
        pointsLabel.text = _points.ToString();
        enemySprite.KInitialize();
        playerSprite.KInitialize();
        background.KInitialize();

        timeBarManager.KInitialize();
        tutorialManager.KInitialize();

        // Raises the tutorial manager's OK click again as onTutorialOkClicked, with this
        // GUIManager as the argument, and skips it when no handler is attached.
        tutorialManager.onOkClicked += delegate(GUITutorialManager p_tutorial) {
            if (onTutorialOkClicked != null) {
                onTutorialOkClicked(this);
            }
        };

        // Shows the stored endurance highscore at the start; ChangePoints updates the shown value
        // once the score passes it.
        if (MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE) {
            highscoreLabel.text = "HIGHSCORE: " + PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_HIGHSCORE).ToString();
        }
    }

    public void KUpdate() {
        // Called every frame because the low-health tint depends on Time.time and must be
        // refreshed each frame to pulse.
        playerHealthBarManager.SetColorTween();

        // Keys spawn messages directly: Q to Y give type 2 with params 0 to 5, and A to F give
        // type 1 with params 0 to 3.
        if (Input.GetKeyDown(KeyCode.Q)) massageManager.CreateInGameMassage(2, 0);
        if (Input.GetKeyDown(KeyCode.W)) massageManager.CreateInGameMassage(2, 1);
        if (Input.GetKeyDown(KeyCode.E)) massageManager.CreateInGameMassage(2, 2);
        if (Input.GetKeyDown(KeyCode.R)) massageManager.CreateInGameMassage(2, 3);
        if (Input.GetKeyDown(KeyCode.T)) massageManager.CreateInGameMassage(2, 4);
        if (Input.GetKeyDown(KeyCode.Y)) massageManager.CreateInGameMassage(2, 5);
        if (Input.GetKeyDown(KeyCode.A)) massageManager.CreateInGameMassage(1, 0);
        if (Input.GetKeyDown(KeyCode.S)) massageManager.CreateInGameMassage(1, 1);
        if (Input.GetKeyDown(KeyCode.D)) massageManager.CreateInGameMassage(1, 2);
        if (Input.GetKeyDown(KeyCode.F)) massageManager.CreateInGameMassage(1, 3);
    }

    /// <summary>
    /// The pause handler added here is removed in KOnDisable; these must stay paired or each enable
    /// adds another handler.
    /// </summary>
    public void KOnEnable() {
        tutorialManager.KOnEnable();
        background.KOnEnable();
        enemySprite.KOnEnable();
        playerSprite.KOnEnable();
        endGameFade.KOnEnable();
        massageManager.KOnEnable();

        pauseButton.onClick += PauseButtonClicked;
    }

    private void PauseButtonClicked(string p_name) {
        // Blocks pausing during the end-of-match fade, because that fade ends with its own state
        // change.
        if (GUIEndGameFade.isFading)
            return;

        SoundManager.instance.PlayButtonPressSound();

        KScene<GameSceneManager.State>.instance.ChangeToState(GameSceneManager.State.PAUSE_STATE);
    }

    public void KOnDisable() {
        background.KOnDisable();
        enemySprite.KOnDisable();
        playerSprite.KOnDisable();
        endGameFade.KOnDisable();

        pauseButton.onClick -= PauseButtonClicked;
    }

    public void TimeBar_ChangeFraction(float p_param) {
        timeBarManager.ChangeFraction(p_param);
    }

    public void SpecialBar_ChangeFraction(float p_param) {
        specialBarManager.ChangeFraction(p_param);
    }

    public void PlayerHealthBar_ChangeFraction(float p_param, bool p_isLastHit, bool p_willBlink) {
        playerHealthBarManager.ChangeFraction(p_param);

        // playerSprite.SetTweens runs only when the caller passes p_willBlink as true.
        if (p_willBlink)
            playerSprite.SetTweens(p_isLastHit);
    }

    public void EnemyHealthBar_ChangeFraction(float p_param, bool p_isLastHit) {
        enemyHealthBarManager.ChangeFraction(p_param);

        // The enemy sprite reacts to any non-negative fraction, including 0; a negative fraction
        // only moves the bar, which Lerp clamps to the empty anchor.
        if (p_param >= 0) {
            enemySprite.SetTweens(p_isLastHit);
        }
    }

	public void ChangePoints(float p_param) {
        _points = p_param;
        pointsLabel.text = _points.ToString();

        if (MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE) {
            // Compares the truncated score (120.9 becomes 120) and only updates the label; the
            // stored highscore is not written here.
            if (PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.ENDURANCE_HIGHSCORE) < (int)(p_param)) {
                highscoreLabel.text = "HIGHSCORE: " + ((int)(p_param)).ToString();
            }
        }
	}

    public void SetBackgroundSprite(string p_path) {
        background.SetSprite(p_path);
    }

    public void SetWeaponSprite(string p_path) {
        playerWeaponSprite.SetSprite(p_path);
    }

    public void FlashManager_StartFlash() {
        flashManager.StartFlash();
    }

    public void DamageLabelManager_CreateDamageLabel(bool p_isOnPlayer, int p_damageType, float p_damageParam) {
        damageLabelManager.CreateDamageLabel(p_isOnPlayer, p_damageType, p_damageParam);
    }

    public void EndGameFade_SetFadeTween(bool p_isVictory) {
        endGameFade.SetFadeTween(p_isVictory);
    }

    public void InGameMassage_CreateMassage(int p_massageType, int p_massageParam) {
        massageManager.CreateInGameMassage(p_massageType, p_massageParam);
    }
}
