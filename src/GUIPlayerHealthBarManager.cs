/*
 * Slides the player health bar between its empty and full anchors, with a 0.1 s tween after each
 * move that aims again at the latest fraction. When the fraction is 0.2 or below, it also tints
 * the bar so it pulses toward damagedColor.
 */
using UnityEngine;

public class GUIPlayerHealthBarManager : MonoBehaviour {
    public GameObject playerHealthBar;
    public UISprite healthBarTexture;

    public Transform playerHealthBarFull;
    public Transform playerHealthBarEmpty;

    public float tweenDuration;
    public float colorTweenDuration;

    public Color damagedColor;

    private Color _baseColor;
    private Color _destinyColor;

    private KTweenNodule _lerpTween;
    /// <summary>
    /// Starts at 1 so the bar stays white until the first ChangeFraction.
    /// </summary>
    private float _lerpParameter = 1;

    public void ChangeFraction(float p_param) {
        _lerpParameter = p_param;

        // Updates the tint at once, so the pulse starts or stops on the same frame as the change.
        SetColorTween();

        var pos = Vector3.Lerp(playerHealthBarEmpty.position, playerHealthBarFull.position, _lerpParameter);

        _lerpTween = KTween.Vector3To(playerHealthBar.transform.position, pos, tweenDuration, KTweenEase.LINEAR, (p_vec) => {
            playerHealthBar.transform.position = p_vec;
        });

        _lerpTween.onFinished += delegate() {
            var newPos = Vector3.Lerp(playerHealthBarEmpty.position, playerHealthBarFull.position, _lerpParameter);

            _lerpTween = KTween.Vector3To(playerHealthBar.transform.position, newPos, 0.1f, KTweenEase.LINEAR, (p_vec) => {
                playerHealthBar.transform.position = p_vec;
            });
        };
    }

    public void SetColorTween() {
        if (_lerpParameter > 0.2f) {
            healthBarTexture.color = Color.white;
            return;
        }

        // Abs(Sin(Time.time*3)) swings from 0 to 1 and back every pi/3 s (about 1.05 s); at 0.15
        // health the bar pulses, while at 0.25 it stays white.
        healthBarTexture.color = Color.Lerp(Color.white, damagedColor, Mathf.Abs(Mathf.Sin(Time.time*3)));
    }
}
