/*
 * Runs each star's lifecycle as a chain of KTimer waits. DEAD waits a random time, then PREPEAK
 * steps through sixteen growth frames. The star then either peaks with a rolled bonus or shrinks
 * back, and POSTPEAK steps the frames down until it is DEAD. Every callback changes the star and
 * calls HandleStarState again, which schedules the wait for the new state. Callbacks skip a
 * selected star, so selection halts the chain until HandleStarState is called again.
 */
using UnityEngine;
using System;

public class StarStateHandler : MonoBehaviour {
    //Chances of bonus occurring
    public int noneChanceArcade;
    public int damageChanceArcade;
    public int healthChanceArcade;
    public int pointsChanceArcade;
    public int specialChanceArcade;
    public int timeChanceArcade;
    public int asteroidChanceArcade;
    public int blackholeChanceArcade;

    public int noneChanceEndurance;
    public int pointsChanceEndurance;
    public int timeChanceEndurance;
    public int asteroidChanceEndurance;
    public int blackholeChanceEndurance;

    /// <summary>
    /// Cumulative thresholds from SetChances: a roll from the previous threshold up to just below
    /// _chanceNumberN picks that bonus. _chanceCount is the total weight.
    /// </summary>
    public int _chanceCount;
    public int _chanceNumber0;
    public int _chanceNumber1;
    public int _chanceNumber2;
    public int _chanceNumber3;
    public int _chanceNumber4;
    public int _chanceNumber5;
    public int _chanceNumber6;

    //Star sprites
    public Sprite[] starSprites;

    /// <summary>
    /// Seconds per growth frame. Fifteen waits step PRE01 to PRE16 and a sixteenth decides the
    /// peak, so growth lasts StarGrowTime; 3.2 seconds gives 0.2 per frame.
    /// </summary>
    private float _interval;

    private MatchManager.MatchType _matchType;

    /// <summary>
    /// Flags for bonus types 1 to 5, DAMAGE to TIME, so at least six entries are needed. Only
    /// arcade rolls set them, and ChangeStateToDead clears them.
    /// </summary>
    public bool[] starBonusOnScreen;

    public event Action<StarStateHandler, Star> onChangeStarPosition;

    public void KInitialize() {
        _interval = GeneralBalancing.StarGrowTime / 16f;
        _matchType = MenusSceneManager.matchType;
        starBonusOnScreen[0] = false;
        SetChances();
    }

    /// <summary>
    /// Arcade weights none 50, damage 10, health 10, points 10, special 5, time 5, asteroid 5 and
    /// black hole 5 give thresholds 50, 60, 70, 80, 85, 90 and 95, with a count of 100. Endurance
    /// fills only _chanceNumber0 to 3.
    /// </summary>
    private void SetChances() {
        if(_matchType == MatchManager.MatchType.ARCADE) {
            _chanceNumber0 = noneChanceArcade;
            _chanceNumber1 = _chanceNumber0 + damageChanceArcade;
            _chanceNumber2 = _chanceNumber1 + healthChanceArcade;
            _chanceNumber3 = _chanceNumber2 + pointsChanceArcade;
            _chanceNumber4 = _chanceNumber3 + specialChanceArcade;
            _chanceNumber5 = _chanceNumber4 + timeChanceArcade;
            _chanceNumber6 = _chanceNumber5 + asteroidChanceArcade;
            _chanceCount = _chanceNumber6 + blackholeChanceArcade;
        } else {
            _chanceNumber0 = noneChanceEndurance;
            _chanceNumber1 = _chanceNumber0 + pointsChanceEndurance;
            _chanceNumber2 = _chanceNumber1 + timeChanceEndurance;
            _chanceNumber3 = _chanceNumber2 + asteroidChanceEndurance;
            _chanceCount = _chanceNumber3 + blackholeChanceEndurance;
        }
    }

    public void HandleStarState(Star p_star) {
        if (p_star == null) {
            return;
        }

        // Stopping the old timer leaves at most one pending wait per star, so each call replaces
        // the previous schedule.
        if (p_star.starTimer != null) {
            p_star.starTimer.Stop();
            p_star.starTimer = null;
        }

        if (p_star.starState == Star.StarState.DEAD) {

            // A callback that finds the star destroyed, by Unity's null check, or selected does
            // nothing, and the chain ends there.
            p_star.starTimer = KTimer.WaitSeconds(UnityEngine.Random.Range(GeneralBalancing.StarMinimumTimeDead, GeneralBalancing.StarMaximumTimeDead),
                delegate () {
                    if (p_star == null) { return; }

                    if (p_star.GetSelected() == false) {
                        ChangeStateToPrePeak(p_star);
                        HandleStarState(p_star);
                    }
                });

        } else if (p_star.starState == Star.StarState.PREPEAK) {
            p_star.starTimer = KTimer.WaitSeconds(_interval,
                delegate () {
                    if (p_star == null) { return; }

                    if (p_star.GetSelected() == false) {
                        // Frames advance by enum value: PRE01 to PRE16 show sprites 0 to 15.
                        if (p_star.starSpriteState < Star.StarSpriteState.PRE16) {
                            p_star.starSpriteState++;
                            p_star.spriteRenderer.sprite = starSprites[(int)p_star.starSpriteState];
                            HandleStarState(p_star);
                        }
                        else if (p_star.starSpriteState == Star.StarSpriteState.PRE16) {
                            // A star that does not grow goes straight to POSTPEAK while PRE16
                            // still shows, and shrinks back from there.
                            if (WillStartGrow()) {
                                ChangeStateToPeak(p_star, true);
                                HandleStarState(p_star);
                            } else {
                                p_star.starState = Star.StarState.POSTPEAK;
                                HandleStarState(p_star);
                            }
                        }
                    }
                });
        } else if (p_star.starState == Star.StarState.PEAK) {

            // A peak has two stages, told apart by the sprite. The bonus sprite first stays for a
            // CreateTimer wait. Sprite 15 then marks a 0.3-second stage before POSTPEAK.
            if (p_star.spriteRenderer.sprite == starSprites[15]) {
                p_star.starTimer = KTimer.WaitSeconds(0.3f,
                    delegate () {
                        if (p_star == null) { return; }
                        if (p_star.GetSelected() == false) {
                            p_star._failedToCompletePattern = false;
                            // starSpriteState is still PEAK, value 16, so the first POSTPEAK step
                            // lowers it to PRE16 and shows sprite 15.
                            p_star.starState = Star.StarState.POSTPEAK;
                            p_star.EnableCollider(false);
                            HandleStarState(p_star);
                        }
                    });
            } else {
                p_star.starTimer = KTimer.WaitSeconds(CreateTimer(p_star._failedToCompletePattern),
                    delegate () {
                        if (p_star == null) { return; }

                        if (p_star.GetSelected() == false) {
                            p_star.spriteRenderer.sprite = starSprites[15];
                            HandleStarState(p_star);
                        }
                    });
            }
        } else if (p_star.starState == Star.StarState.SELECTED) {
            // While selected, the callback reschedules every second. Once the star is no longer
            // selected it stops, and the next step waits on a new HandleStarState call.
            p_star.starTimer = KTimer.WaitSeconds(1,
                delegate () {
                    if (p_star == null) { return; }

                    if (p_star.GetSelected() == true) {
                        HandleStarState(p_star);
                    } 
                });
        } else if (p_star.starState == Star.StarState.POSTPEAK) {
            p_star.starTimer = KTimer.WaitSeconds(_interval,
                delegate () {
                    if (p_star == null) { return; } 

                    if (p_star.GetSelected() == false) {
                        // Frames count down to PRE01, value 0, and the wait after that one makes
                        // the star DEAD.
                        if (p_star.starSpriteState > 0) {
                            p_star.starSpriteState--;
                            p_star.spriteRenderer.sprite = starSprites[(int)p_star.starSpriteState];
                            HandleStarState(p_star);
                        } else if (p_star.starSpriteState == 0) {
                            ChangeStateToDead(p_star);
                            HandleStarState(p_star);
                        }
                    }
                });
        }
    }

    public void ChangeStateToPrePeak(Star p_star) {
        if (p_star == null) {
            return;
        }

        // Listeners hear of the star before its state, frame, bonus and sprite are reset.
        if(onChangeStarPosition != null) {
            onChangeStarPosition(this, p_star);
        }

        p_star.starState = Star.StarState.PREPEAK;
        p_star.starSpriteState = Star.StarSpriteState.PRE01;
        p_star.starBonusType = Star.StarBonusType.NONE;
        p_star.spriteRenderer.sprite = starSprites[0];
    }

    public void ChangeStateToPeak(Star p_star, bool p_changeBonusType) {
        if (p_star == null) {
            return;
        }

        p_star.starState = Star.StarState.PEAK;
        p_star.starSpriteState = Star.StarSpriteState.PEAK;
        // Clearing selection also empties the star's line. Passing false for p_changeBonusType
        // keeps the bonus the star already had.
        p_star.SetSelected(false);
        p_star.EnableCollider(true);

        if (p_changeBonusType) {
            p_star.starBonusType = GenerateBonusType();
        }

        ChangeStarBonusSprite(p_star, false);
    }

    public void ChangeStateToSelected(Star p_star) {
        if (p_star == null) {
            return;
        }

        p_star.starState = Star.StarState.SELECTED;
        p_star.starSpriteState = Star.StarSpriteState.SELECTED;
        p_star.SetSelected(true);
        p_star.EnableCollider(true);

        ChangeStarBonusSprite(p_star, true);
    }

    public void ChangeStateToDead(Star p_star) {
        if (p_star == null) {
            return;
        }

        // Only DAMAGE to TIME own on-screen flags, so only they free their type for later arcade
        // rolls.
        if ((int)p_star.starBonusType >= 1 && (int)p_star.starBonusType <= 5) {
            starBonusOnScreen[(int)p_star.starBonusType] = false;
        }

        p_star.starState = Star.StarState.DEAD;
        p_star.starSpriteState = Star.StarSpriteState.DEAD;
        p_star.spriteRenderer.sprite = starSprites[30];
        p_star.SetSelected(false);
        p_star.EnableCollider(false);
    }

    private float CreateTimer(bool p_failedToCompletePattern) {
        // A star flagged _failedToCompletePattern draws from the post-deselect range instead of
        // the normal peak range.
        if (p_failedToCompletePattern) {
            return UnityEngine.Random.Range(GeneralBalancing.StarMinimumTimeOnPeakPostDeselect, GeneralBalancing.StarMaximumTimeOnPeakPostDeselect);
        }
        return UnityEngine.Random.Range(GeneralBalancing.StarMinimumTimeOnPeak, GeneralBalancing.StarMaximumTimeOnPeak);
    }

    private bool WillStartGrow() {
        if (MenusSceneManager.matchType == MatchManager.MatchType.ARCADE) {
            // Arcade scales the roll by the enemy health multiplier. With a multiplier of 2 and a
            // grow chance of 0.5, the roll must be under 0.25, so a star peaks a quarter of the
            // time.
            return UnityEngine.Random.Range(0f, 1f) * MatchManager._enemyHealthMultiplier < GeneralBalancing.StarGrowChance;
        }
        return UnityEngine.Random.Range(0f, 1f) < GeneralBalancing.StarGrowChance;
    }

    private void ChangeStarBonusSprite(Star p_star, bool p_isSelected) {
        if(p_star == null) {
            return;
        }

        if (p_isSelected == false) {
            if (p_star.starBonusType == Star.StarBonusType.ASTEROID) {
                p_star.spriteRenderer.sprite = starSprites[28];
            } else if (p_star.starBonusType == Star.StarBonusType.BLACKHOLE) {
                p_star.spriteRenderer.sprite = starSprites[29];
            } else {
                // Bonus sprites sit in pairs from 16: idle at type × 2 + 16 and selected one
                // above, so NONE is 16 and 17 and TIME is 26 and 27. Asteroid and black hole use
                // 28 and 29 and have no selected sprite, so selection leaves theirs unchanged.
                p_star.spriteRenderer.sprite = starSprites[(int)p_star.starBonusType * 2 + 16];
            }
        } else if (p_star.starBonusType != Star.StarBonusType.ASTEROID && p_star.starBonusType != Star.StarBonusType.BLACKHOLE) {
            p_star.spriteRenderer.sprite = starSprites[(int)p_star.starBonusType * 2 + 17];
        }
    }

    private Star.StarBonusType GenerateBonusType() {
        // The integer Random.Range excludes its maximum, so each bonus gets its own weight of the
        // _chanceCount rolls. Arcade rolls again inside its loop, so only endurance uses this roll.
        int chance = UnityEngine.Random.Range(0, _chanceCount);
        Star.StarBonusType type = Star.StarBonusType.NONE;

        if(_matchType == MatchManager.MatchType.ARCADE) {
            // The roll repeats while it lands on a DAMAGE to TIME type already flagged. The winner
            // is then flagged, so it is not picked again until its star dies.
            do {
                chance = UnityEngine.Random.Range(0, _chanceCount);
                if (chance < _chanceNumber0) {
                    type = Star.StarBonusType.NONE;
                } else if (chance >= _chanceNumber0 && chance < _chanceNumber1) {
                    type = Star.StarBonusType.DAMAGE;
                } else if (chance >= _chanceNumber1 && chance < _chanceNumber2) {
                    type = Star.StarBonusType.HEALTH;
                } else if (chance >= _chanceNumber2 && chance < _chanceNumber3) {
                    type = Star.StarBonusType.POINTS;
                } else if (chance >= _chanceNumber3 && chance < _chanceNumber4) {
                    type = Star.StarBonusType.SPECIAL;
                } else if (chance >= _chanceNumber4 && chance < _chanceNumber5) {
                    type = Star.StarBonusType.TIME;
                } else if (chance >= _chanceNumber5 && chance < _chanceNumber6) {
                    type = Star.StarBonusType.ASTEROID;
                } else {
                    type = Star.StarBonusType.BLACKHOLE;
                }
            } while ((int)type >= 1 && (int)type <= 5 && starBonusOnScreen[(int)type]);

            if ((int)type >= 1 && (int)type <= 5) {
                starBonusOnScreen[(int)type] = true;
            }
        } else {
            // Endurance weights none 60, points 20, time 10, asteroid 5 and black hole 5 give
            // thresholds 60, 80, 90 and 95, so a roll of 92 is ASTEROID. This branch sets no
            // flags.
            if (chance < _chanceNumber0) {
                type = Star.StarBonusType.NONE;
            } else if (chance >= _chanceNumber0 && chance < _chanceNumber1) {
                type = Star.StarBonusType.POINTS;
            } else if (chance >= _chanceNumber1 && chance < _chanceNumber2) {
                type = Star.StarBonusType.TIME;
            } else if (chance >= _chanceNumber2 && chance < _chanceNumber3) {
                type = Star.StarBonusType.ASTEROID;
            } else {
                type = Star.StarBonusType.BLACKHOLE;
            }
        }

    return type;
    }
}
