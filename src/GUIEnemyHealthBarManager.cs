/*
 * Moves the enemy health bar object along the line between its empty and full anchors, at the
 * point given by a fraction. After each main tween, a short 0.1 s tween aims again at the latest
 * fraction and the anchors' current positions.
 */
using UnityEngine;

public class GUIEnemyHealthBarManager : MonoBehaviour {
    public GameObject enemyHealthBar;
    public UITexture uiTexture;

    public Transform enemyHealthBarFull;
    public Transform enemyHealthBarEmpty;

    public float tweenDuration;

    private float _lerpParameter;
    private KTweenNodule _lerpTween;

    public void ChangeFraction(float p_param) {
        // Used as the Lerp factor, which Vector3.Lerp clamps to 0..1: 0 is the empty anchor, 1 the
        // full one, and 0.25 a quarter of the way along.
        _lerpParameter = p_param;

        var pos = Vector3.Lerp(enemyHealthBarEmpty.position, enemyHealthBarFull.position, _lerpParameter);

        // Declared before it is assigned so that the lambda can stop this exact tween.
        KTweenNodule tween = null;
        _lerpTween = tween = KTween.Vector3To(enemyHealthBar.transform.position, pos, tweenDuration, KTweenEase.LINEAR, (p_vec) => {
            // The bar object can be destroyed mid-tween, so the tween stops itself, not a newer
            // one, rather than touching a missing object.
            if (enemyHealthBar == null) {
                tween.Stop();
                _lerpTween = null;
                return;
            }

            enemyHealthBar.transform.position = p_vec;
        });

        // Reads _lerpParameter when it runs, so the fraction from the newest call wins; each call
        // starts its own tween, and older ones still finish and run their own correction.
        _lerpTween.onFinished += delegate() {
            var newPos = Vector3.Lerp(enemyHealthBarEmpty.position, enemyHealthBarFull.position, _lerpParameter);

            _lerpTween = KTween.Vector3To(enemyHealthBar.transform.position, newPos, 0.1f, KTweenEase.LINEAR, (p_vec) => {
                if (enemyHealthBar != null) {
                    enemyHealthBar.transform.position = p_vec;
                }
            });
        };
    }
}
