/*
 * Animates the enemy portrait. On the first enable after KInitialize, it slides the portrait from
 * startPosition to endPosition. On each hit, SetTweens plays a four-step color blink and a
 * four-step shuttle between endPosition and tweenDestiny, at half speed on the last hit. In arcade
 * matches, KInitialize loads the portrait texture chosen by the enemy index. KOnDisable and
 * KOnEnable pause and resume whichever move and blink tweens are current.
 */
using UnityEngine;

public class GUIEnemySprite : MonoBehaviour {
    public UITexture uiTexture;
    public Texture2D enemyTexture;
    public string spritePath;

    public Transform startPosition;
    public Transform endPosition;
    public Transform tweenDestiny;

    private KTweenNodule _moveTween;
    private KTweenNodule _blinkTween;

    public float startTweenDuration;
    public float moveTweenDuration;
    public float colorTweenDuration;

    /// <summary>
    /// KInitialize clears this, so the slide-in plays once on the first KOnEnable after each
    /// initialize.
    /// </summary>
    public bool hadStarted;

    public Color beginColor;
    public Color endColor;

    public void KInitialize() {
        hadStarted = false;

        if (MenusSceneManager.matchType == MatchManager.MatchType.ARCADE) {
            SetSprite();
        }
    }

    public void KOnEnable() {
        if (!hadStarted) {
            hadStarted = true;

            _moveTween = KTween.Vector3To(startPosition.position, endPosition.position, startTweenDuration, KTweenEase.CUBIC_OUT, (p_vector) => {
                uiTexture.transform.position = p_vector;
            });
        }

        if (_moveTween != null && _moveTween.paused)
            _moveTween.Resume();

        if (_blinkTween != null && _blinkTween.paused)
            _blinkTween.Resume();
    }

    public void KOnDisable() {
        if (_moveTween != null && !_moveTween.paused)
            _moveTween.Pause();

        if (_blinkTween != null && !_blinkTween.paused)
            _blinkTween.Pause();
    }

    public void SetSprite() {
        // Loads by index from Resources, e.g. index 3 loads EnemySprites/op3; a missing or
        // non-texture asset gives null through the as cast.
        enemyTexture = Resources.Load("EnemySprites/op" + MenusSceneManager.enemyIndex) as Texture2D;
        uiTexture.mainTexture = enemyTexture;

        // Indexes 15 and 16 set the UV rect's x offset to -0.1 and -0.2; every other index uses an
        // unshifted rect.
        if (MenusSceneManager.enemyIndex == 15) {
            uiTexture.uvRect = new Rect(-0.1f, 0, 1, 1);
        }
        else if (MenusSceneManager.enemyIndex == 16) {
            uiTexture.uvRect = new Rect(-0.2f, 0, 1, 1);
        }
        else {
            uiTexture.uvRect = new Rect(0f, 0, 1, 1);
        }
    }

    /// <summary>
    /// The multiplier scales every duration below: 1 on a normal hit, 2 on the last hit, so a 0.1 s
    /// colorTweenDuration gives 0.1 s or 0.2 s blink steps.
    /// </summary>
    public void SetTweens(bool p_isLastHit) {
        float multiplier = 0;

        if (p_isLastHit)
            multiplier = 2;
        else 
            multiplier = 1;

        // Hits that arrive while a blink chain runs are ignored; the chain clears _blinkTween only
        // after its fourth step, so blink and move restart together only when no blink is active.
        if (_blinkTween != null)
            return;

        _blinkTween = KTween.ColorTo(beginColor, endColor, colorTweenDuration*multiplier, KTweenEase.LINEAR, (p_color) => {
            uiTexture.color = p_color;
        });

        // Each step's onFinished starts the next and stores it in _blinkTween, so pause and resume
        // always reach the current step: begin to end, back, again, back, then null.
        _blinkTween.onFinished += delegate() {
            _blinkTween = KTween.ColorTo(endColor, beginColor, colorTweenDuration*multiplier, KTweenEase.LINEAR, (p_color) => {
                uiTexture.color = p_color;
            });

            _blinkTween.onFinished += delegate() {
                _blinkTween = KTween.ColorTo(beginColor, endColor, colorTweenDuration*multiplier, KTweenEase.LINEAR, (p_color) => {
                    uiTexture.color = p_color;
                });

                _blinkTween.onFinished += delegate() {
                    _blinkTween = KTween.ColorTo(endColor, beginColor, colorTweenDuration*multiplier, KTweenEase.LINEAR, (p_color) => {
                        uiTexture.color = p_color;
                    });

                    _blinkTween.onFinished += delegate() {
                        _blinkTween = null;
                    };
                };
            };
        };

        // The move goes endPosition, tweenDestiny, back, again and back, ending where it began;
        // the last step leaves its tween in _moveTween instead of null.
        _moveTween = KTween.Vector3To(endPosition.position, tweenDestiny.position, moveTweenDuration*multiplier, KTweenEase.LINEAR, (p_vector) => {
            uiTexture.transform.position = p_vector;
        });

        _moveTween.onFinished += delegate() {
            _moveTween = KTween.Vector3To(tweenDestiny.position, endPosition.position, moveTweenDuration*multiplier, KTweenEase.LINEAR, (p_vector) => {
                uiTexture.transform.position = p_vector;
            });

            _moveTween.onFinished += delegate() {
                _moveTween = KTween.Vector3To(endPosition.position, tweenDestiny.position, moveTweenDuration*multiplier, KTweenEase.LINEAR, (p_vector) => {
                    uiTexture.transform.position = p_vector;
                });

                _moveTween.onFinished += delegate() {
                    _moveTween = KTween.Vector3To(tweenDestiny.position, endPosition.position, moveTweenDuration*multiplier, KTweenEase.LINEAR, (p_vector) => {
                        uiTexture.transform.position = p_vector;
                    });
                };
            };
        };
    }
}
