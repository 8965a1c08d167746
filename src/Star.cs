/*
 * Represents one tappable star that spins while unselected and turns a touch on its own object
 * into a first-selection or repeat-selection event. It also plays a fading pulse ring and draws a
 * two-point line to itself. Its state, sprite-state, timer and bonus fields are plain storage that
 * other objects read and write. KInitialize must run first, since it fetches both renderers and
 * starts listening to EasyTouch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Star : MonoBehaviour {

    public enum StarState {PREPEAK ,PEAK ,POSTPEAK ,SELECTED ,DEAD}

    public enum StarSpriteState {PRE01 ,PRE02 ,PRE03 ,PRE04 ,PRE05 ,PRE06 ,PRE07 ,
        PRE08 , PRE09, PRE10, PRE11, PRE12, PRE13, PRE14, PRE15, PRE16, PEAK, SELECTED, DEAD}

    public enum StarBonusType { NONE, DAMAGE, HEALTH, POINTS, SPECIAL, TIME, ASTEROID, BLACKHOLE }



    private StarState _starState;
    private StarSpriteState _starSpriteState;
    private KTimerNode _starTimer;
    private StarBonusType _starBonusType;

    public Sprite spriteStarIdle;
    public Sprite spriteStarSelected;
    public SpriteRenderer spriteRenderer;
    public SpriteRenderer pulseRenderer;
    /// <summary>
    /// True while selected; it decides which event a touch raises, stops the spin in KUpdate and
    /// lets a kept pulse repeat.
    /// </summary>
    public bool _selected;
    public bool _failedToCompletePattern;
    public LineRenderer _lineRenderer;
    public Vector3 tempPosition;
    /// <summary>
    /// Start point of the line, kept at z 0 so UpdadeLineRenderer can shift it by offsets alone.
    /// </summary>
    private Vector3 _lineVector0;

    /// <summary>
    /// Handles for the running pulse, kept so a new SetPulse can stop the old animation first.
    /// </summary>
    private KTweenNodule _pulseScaleTween;
    private KTweenNodule _pulseColorTween;
    private KTimerNode _pulseTimer;
    public List<Sprite> pulseTextureList;

    public event Action<Star> onStarGotSelected;
    public event Action<Star> onStarGotSelectedAgain;

    //Properties
    public StarState starState {
        get { return _starState; }
        set { _starState = value; }
    }

    public StarSpriteState starSpriteState {
        get { return _starSpriteState; }
        set { _starSpriteState = value; }
    }

    public KTimerNode starTimer {
        get { return _starTimer; }
        set { _starTimer = value; }
    }

    public StarBonusType starBonusType {
        get { return _starBonusType; }
        set { _starBonusType = value; }
    }

    //Methods
    public void KInitialize() {
        // SetSelected, ResetLineRenderer and the line methods rely on these lookups, so they need
        // KInitialize to have run.
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        _lineRenderer = gameObject.GetComponent<LineRenderer>();
        starBonusType = StarBonusType.NONE;
        _starSpriteState = StarSpriteState.DEAD;
        _starState = StarState.DEAD;
        // Each call adds one subscription and OnDestroy removes one, so two calls would make every
        // touch raise the events twice.
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void OnDestroy() {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    /// <summary>
    /// KUpdate is not a Unity message, so the star turns only when another object calls this each
    /// frame. Asteroid and black-hole stars turn 90 degrees a second, others 30.
    /// </summary>
    public void KUpdate() {
        if (!_selected) {
            if (starBonusType == StarBonusType.ASTEROID || starBonusType == StarBonusType.BLACKHOLE) {
                transform.Rotate(Vector3.back, 90f * Time.deltaTime);
            } else {
                transform.Rotate(Vector3.back, 30f * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Raises the same events as a touch, without a gesture. A star not yet selected raises
    /// onStarGotSelected, and a selected one raises onStarGotSelectedAgain.
    /// </summary>
    public void StarClicked() {
        if (!_selected) { //Não foi selecionado
            if (onStarGotSelected != null) {
                onStarGotSelected(this);
            }
        } else {
            if (onStarGotSelectedAgain != null) {
                onStarGotSelectedAgain(this);
            }
        }
    }

    //Method to deal with user touch 
    public void On_TouchStart(Gesture gesture) {
        if (gesture.pickObject == gameObject) {
            if (!_selected) { //Not already selected
                if (onStarGotSelected != null) {
                    onStarGotSelected(this);
                }
            } else {
                if(onStarGotSelectedAgain != null) {
                    onStarGotSelectedAgain(this);
                }
            }
        }
    }

    /// <summary>
    /// Sides 3 to 8 use index shapeCount - 2, so 3 gives 1 and 8 gives 6. Nine or more share 7, and
    /// anything under 3 uses 0, so the list needs eight entries.
    /// </summary>
    public void SetPulseTexture(int shapeCount) {
        if (shapeCount >= 3 && shapeCount <= 8) {
            pulseRenderer.sprite = pulseTextureList[shapeCount - 2];
        } else if (shapeCount >= 9) {
            pulseRenderer.sprite = pulseTextureList[7];
        } else {
            pulseRenderer.sprite = pulseTextureList[0];
        }
    }

    public void On_TouchDown(Gesture gesture) {
    }

    /// <summary>
    /// One pulse lasts half a second: the ring scales from 1 to 2.1 linearly while fading from
    /// opaque white to transparent with a quad-in ease. With keepPulsing, a one-second timer
    /// repeats it while the star is selected and otherwise stops everything.
    /// </summary>
    public void SetPulse(bool keepPulsing) {
        if (pulseRenderer == null) {
            return;
        }

        pulseRenderer.gameObject.SetActive(true);

        // Stopping the old tweens and timer keeps repeated calls from stacking animations on one
        // renderer.
        if (_pulseColorTween != null) {
            _pulseColorTween.Stop();
        }
        if (_pulseScaleTween != null) {
            _pulseScaleTween.Stop();
        }
        if (_pulseTimer != null) {
            _pulseTimer.Stop();
        }

        _pulseScaleTween = KTween.Vector3To(Vector3.one, new Vector3(2.1f, 2.1f, 1), 0.5f, KTweenEase.LINEAR,
            (Vector3 p_scale) => {
                // Unity's null check is also true for a destroyed renderer, so the tween stops
                // itself rather than touch it.
                if (pulseRenderer == null) {
                    _pulseScaleTween.Stop();
                    _pulseScaleTween = null;
                    return;
                }
                pulseRenderer.gameObject.transform.localScale = p_scale;
            });

        _pulseColorTween = KTween.ColorTo(Color.white, new Color(1, 1, 1, 0), 0.5f, KTweenEase.QUAD_IN,
            (Color p_color) => {
                if (pulseRenderer == null) {
                    _pulseColorTween.Stop();
                    _pulseColorTween = null;
                    return;
                }
                pulseRenderer.color = p_color;
            });

        // The ring is hidden and put back to scale 1, white and sprite 0, undoing any
        // SetPulseTexture choice.
        _pulseColorTween.onFinished += () => {
            if (pulseRenderer == null) {
                _pulseColorTween.Stop();
                _pulseColorTween = null;
                return;
            }
            pulseRenderer.gameObject.SetActive(false);
            pulseRenderer.gameObject.transform.localScale = Vector3.one;
            pulseRenderer.color = Color.white;
            if (pulseRenderer.sprite != pulseTextureList[0]) {
                pulseRenderer.sprite = pulseTextureList[0];
            }
        };

        if (keepPulsing) {
            _pulseTimer = KTimer.WaitSeconds(1,
                delegate () {
                    if (pulseRenderer == null) { return; }

                    if (_selected) {
                        SetPulse(true);
                    } else {
                        if (_pulseColorTween != null) {
                            _pulseColorTween.Stop();
                        }
                        if (_pulseScaleTween != null) {
                            _pulseScaleTween.Stop();
                        }
                        if (_pulseTimer != null) {
                            _pulseTimer.Stop();
                        }
                    }
                });
        }
    }

    public bool GetSelected() {
        return _selected;
    }

    /// <summary>
    /// Deselecting also empties the line renderer.
    /// </summary>
    public void SetSelected(bool p_selected) {
        _selected = p_selected;
        if (!p_selected) { //reset line renderer
            _lineRenderer.SetVertexCount(0);
        }
    }

    public void EnableCollider(bool p_value) {
        collider.enabled = p_value;
    }

    public void ResetLineRenderer() {
        _lineRenderer.SetVertexCount(0);
    }

    /// <summary>
    /// The texture repeats once per fifth of a unit, rounded up. A distance of 1.3 gives 6.5, so it
    /// repeats 7 times.
    /// </summary>
    public void SetLineRenderer(Vector3 p_position0) { 
        
            _lineVector0 = new Vector3(p_position0.x, p_position0.y, 0);

            _lineRenderer.SetVertexCount(2);

            _lineRenderer.SetPosition(0, new Vector3(p_position0.x, p_position0.y, 0));
            _lineRenderer.SetPosition(1, this.gameObject.transform.position);

            float lineDistance = Vector3.Distance(new Vector3(p_position0.x, p_position0.y, 1), this.gameObject.transform.position);
            _lineRenderer.material.mainTextureScale = new Vector2(Mathf.CeilToInt(lineDistance * 5), 1);

    }

    /// <summary>
    /// Only the start point moves. The end re-reads the star's position, and the tiling set earlier
    /// is kept.
    /// </summary>
    public void UpdadeLineRenderer(float p_xDifference, float p_yDifference) { 
        _lineVector0 = new Vector3(_lineVector0.x + p_xDifference, _lineVector0.y + p_yDifference, 0);

        _lineRenderer.SetPosition(0, new Vector3(_lineVector0.x, _lineVector0.y, 0));
        _lineRenderer.SetPosition(1, this.gameObject.transform.position);
    }
}
