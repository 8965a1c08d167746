/*
 * Ends a match on screen. SetFadeTween picks the message text and music from the outcome and match
 * type. It then tweens the label color and the full-screen texture color at the same time. When
 * the texture tween finishes, it waits waitDuration and switches the game scene to the won or lost
 * state. The static isFading flag blocks a second start and is also checked by GUIManager to
 * refuse pausing. KOnDisable and KOnEnable pause and resume the texture tween and the wait timer
 * but not the label tween.
 */
using UnityEngine;

public class GUIEndGameFade : MonoBehaviour {
    /// <summary>
    /// Static, so every instance and GUIManager share one flag; it is true from SetFadeTween until
    /// the wait timer fires or ResetFade runs.
    /// </summary>
    public static bool isFading = false;

    public UITexture fadeTexture;
    public UILabel messageLabel;

    public Color baseColor;
    public Color destinyColor;

    /// <summary>
    /// SetFadeTween overwrites this with baseAlphaWhite in every branch, so the value set here only
    /// matters to ResetFade before the first fade.
    /// </summary>
    public Color baseAlpha;
    public Color baseAlphaWhite;
    public Color baseAlphaRed;

    public Color destinyAlpha;
    public Color destinyAlphaWhite;
    public Color destinyAlphaRed;

    public float colorTweenDuration;
    public float alphaTweenDuration;

    public float waitDuration;

    private KTweenNodule colorTween;
    private KTweenNodule alphaTween;
    private KTimerNode waitTimer;

    public bool _isVictory;

    public void KOnEnable() {
        // The check is exact equality; a texture left fully faded by an earlier fade starts again
        // from baseColor instead of staying at its end color.
        if (fadeTexture.color == destinyColor) {
            fadeTexture.color = baseColor;
        }

        if (colorTween != null && colorTween.paused)
            colorTween.Resume();

        if (waitTimer != null)
            waitTimer.Resume();
    }

    public void KOnDisable() {
        if (colorTween != null && !colorTween.paused)
            colorTween.Pause();

        if (waitTimer != null)
            waitTimer.Pause();
    }

    public void ResetFade() {
        fadeTexture.color = baseColor;
        messageLabel.color = baseAlpha;
        isFading = false;
    }

    public void SetFadeTween(bool p_isVictory) {
        // Only the first call after a reset has any effect; later end-of-match calls return here.
        if (isFading) return;
        isFading = true;

        _isVictory = p_isVictory;

        if (_isVictory) {
            messageLabel.text = "Victory!";
            baseAlpha = baseAlphaWhite;
            destinyAlpha = destinyAlphaWhite;

            SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.VICTORY);
        }
        else {
            // A loss reads "Defeat!" in arcade and "Time's Up!" in any other match type; both use
            // the white label colors.
            if (MenusSceneManager.matchType == MatchManager.MatchType.ARCADE) {
                messageLabel.text = "Defeat!";
                destinyAlpha = destinyAlphaWhite;
                baseAlpha = baseAlphaWhite;
            }
            else {
                messageLabel.text = "Time's Up!";
                destinyAlpha = destinyAlphaWhite;
                baseAlpha = baseAlphaWhite;
            }

            SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.DEFEAT);
        }

        // KOnDisable does not pause this tween, so it keeps running while the object is disabled.
        alphaTween = KTween.ColorTo(baseAlpha, destinyAlpha, alphaTweenDuration, KTweenEase.CUBIC_IN, (p_color) => {
            messageLabel.color = p_color;
        });

        colorTween = KTween.ColorTo(baseColor, destinyColor, colorTweenDuration, KTweenEase.LINEAR, (p_color) => {
            fadeTexture.color = p_color;
        });

        // Only the texture tween leads to the scene change, so the delay is colorTweenDuration
        // plus waitDuration, e.g. 1.5 s + 2 s = 3.5 s; the label tween's length plays no part.
        colorTween.onFinished += delegate() {
            waitTimer = KTimer.WaitSeconds(waitDuration, () => {
                // Cleared before the state change, so pausing and SetFadeTween work again from
                // then on.
                isFading = false;

                if (_isVictory)
                    KScene<GameSceneManager.State>.instance.ChangeToState(GameSceneManager.State.WON_MATCH_STATE);
                else 
                    KScene<GameSceneManager.State>.instance.ChangeToState(GameSceneManager.State.LOST_MATCH_STATE);
            });
        };
    }
}
