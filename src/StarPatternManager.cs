/*
 * Gathers stars into starsList, and CreatePattern moves them into a new Pattern, forwarding its
 * tween, off-screen and cleared events with the manager as sender. The drag, destiny and clear
 * calls act only on patternList[activeIndex], and only when a pattern exists. A cleared pattern is
 * removed, destroyed and steps activeIndex back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StarPatternManager : MonoBehaviour {

    public List<Star> starsList;
    public List<Pattern> patternList;

    //Destiny Transforms
    public Transform destinyLeft;
    public Transform destinyRight;
    public Transform destinyUp;
    public Transform destinyDown;
    public Transform activeDestiny;

    public Transform baseTransform;

    //Prefabs
    public GameObject patternPrefab;

    public event Action<StarPatternManager> onPatternTweenBegin;
    public event Action<StarPatternManager, List<Star>, int, int> onPatternStarsListCleared;
    public event Action<StarPatternManager, List<Star>, int, int> onPatternLeftScreen;
    public event Action<StarPatternManager, int, int> onInGameMassageCall;

    /// <summary>
    /// Static copy of baseTransform's position, refreshed on every add and every frame. Nothing
    /// reads it: drags anchor on the dragged pattern's own base, Pattern.basePosition.
    /// </summary>
    public static Vector3 basePosition;

    /// <summary>
    /// Here -1 means no pattern. It rises by one per CreatePattern and falls by one per cleared
    /// pattern, as does the list count. If patternList starts empty, it therefore always equals the
    /// list's last index.
    /// </summary>
    public int activeIndex;

    public void KInitialize() {
        starsList = new List<Star>();
        activeIndex = -1;
    }

    public void AddStarToList(Star p_star) {
        starsList.Add(p_star);
        basePosition = baseTransform.position;
    }

    public void CreatePattern() {
        activeIndex++;
        // The new pattern is parented under the manager and given the four destinations in up,
        // right, down, left order.
        GameObject _patternGameObject = Instantiate(patternPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        _patternGameObject.transform.parent = this.transform;

        Pattern _pattern = _patternGameObject.GetComponent<Pattern>();
        _pattern.KInitialize(destinyUp, destinyRight, destinyDown, destinyLeft);
        _pattern.onTweenBegin += (Pattern p_pattern) => {
            if (onPatternTweenBegin != null) { onPatternTweenBegin(this); }
        };

        _pattern.onLeftScreen += (Pattern p_pattern, List<Star> p_starList, int p_side, int p_size) => {
            if (onPatternLeftScreen != null) { onPatternLeftScreen(this, p_starList, p_side, p_size); }
        };

        // The pattern is removed by reference and its object destroyed before listeners get the
        // cleared stars, side and size.
        _pattern.onClearList += (Pattern p_pattern, List<Star> p_starList, int p_side, int p_size) => {
            patternList.Remove(p_pattern); //pattern manager lista de patterns
            Destroy(p_pattern.gameObject);
            activeIndex--;
            if (onPatternStarsListCleared != null) {
                onPatternStarsListCleared(this, p_starList, p_side, p_size);
            }
        };

        foreach (Star s in starsList) {
            _pattern.AddStarToList(s);
        }

        // For five to eight stars this passes 2 and the count minus five, so five stars send 0 and
        // eight send 3.
        if (starsList.Count >= 5 && starsList.Count <= 8) {
                if (onInGameMassageCall != null) {
                    onInGameMassageCall(this, 2, starsList.Count - 5);
                }
        }

        // The unlock check comes first, so the achievement is unlocked only once.
        if (starsList.Count == 8 && !AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.EIGHT_SIDED_SHAPE)) {
            AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.EIGHT_SIDED_SHAPE);
        }

        // Emptied after the copy, so the next CreatePattern starts with only the stars added after
        // this one.
        starsList.Clear();
        patternList.Add(_pattern);
    }

    public void Update() {
        basePosition = baseTransform.position;
    }

    //Pattern Stuff
    public void ClearStarsList(int p_side) {
        if (activeIndex >= 0) {
            patternList[activeIndex].ClearStarsList(p_side);
        }
    }

    /// <summary>
    /// With no pattern active there are no stars in one: 0.
    /// </summary>
    public int GetStarsListSize() {
        if (activeIndex >= 0) {
            return patternList[activeIndex].GetStarsListSize();
        }
        return 0;
    }

    public void DragStarPattern(Vector2 p_vec) {
        if (activeIndex >= 0) {
           patternList[activeIndex].DragStarPattern(p_vec);
        }
    }

    public void SetDestiny(int p_direction) {
        if (activeIndex >= 0) {
            patternList[activeIndex].SetDestiny(p_direction);
        }
    }

    public void SendToDestiny(int p_direction) {
        if (activeIndex >= 0) {
            patternList[activeIndex].SendToDestiny(p_direction);
        }
    }

    /// <summary>
    /// Only DAMAGE, HEALTH, POINTS, SPECIAL and TIME count. NONE, asteroid and black-hole stars do
    /// not, and with no active pattern the answer is false.
    /// </summary>
    public bool HasBonusStar() {
        if (activeIndex >= 0) {
            foreach (Star s in patternList[activeIndex].patternStarsList) {
                if (s.starBonusType != Star.StarBonusType.ASTEROID && s.starBonusType != Star.StarBonusType.BLACKHOLE && s.starBonusType != Star.StarBonusType.NONE) {
                    return true;
                }
            }
            return false;
        } else {
            return false;
        }
    }
}
