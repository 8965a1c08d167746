/*
 * Flashes a full-screen texture twice by chaining four color tweens between tweenBaseColor and
 * tweenDestinyColor, each colorTweenDuration long. StartFlash does nothing while a flash is
 * already running.
 */
using UnityEngine;

public class GUIFlashManager : MonoBehaviour {
    public UITexture flashTexture;

    public Color tweenBaseColor;
    public Color tweenDestinyColor;

    public float colorTweenDuration;

    private KTweenNodule _alphaTween;

    public void StartFlash() {
        // _alphaTween returns to null only after the fourth step, so with 0.05 s steps a new flash
        // can start 0.2 s later.
        if (_alphaTween != null) return;

        _alphaTween = KTween.ColorTo(tweenBaseColor, tweenDestinyColor, colorTweenDuration, KTweenEase.LINEAR, (p_color) => {
            flashTexture.color = p_color;
        });

        // Each step replaces _alphaTween with the next tween, so the field stays non-null for the
        // whole sequence.
        _alphaTween.onFinished += delegate() {
            _alphaTween = KTween.ColorTo(tweenDestinyColor, tweenBaseColor, colorTweenDuration, KTweenEase.LINEAR, (p_color) => {
                flashTexture.color = p_color;
            });

            _alphaTween.onFinished += delegate() {
                _alphaTween = KTween.ColorTo(tweenBaseColor, tweenDestinyColor, colorTweenDuration, KTweenEase.LINEAR, (p_color) => {
                    flashTexture.color = p_color;
                });

                _alphaTween.onFinished += delegate() {
                    _alphaTween = KTween.ColorTo(tweenDestinyColor, tweenBaseColor, colorTweenDuration, KTweenEase.LINEAR, (p_color) => {
                        flashTexture.color = p_color;
                    });

                    _alphaTween.onFinished += delegate() {
                        _alphaTween = null;
                    };
                };
            };
        };
    }
}
