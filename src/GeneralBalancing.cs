using System.Collections.Generic;
using UnityEngine;

public class GeneralBalancing : MonoBehaviour {

    /// <summary>
    /// The tables below are indexed by level, from 0 up to one less than the table length. Keep
    /// each table's length equal to its declared size.
    /// </summary>
    private static int[] CharacterHealthPointsPerLevel = new int[30] {10, 12, 14, 17, 21, 27, 35, 47, 62, 83, 112, 153, 209, 288, 401, 561, 791, 1124, 1607, 2314, 3355, 4898, 7200, 10656, 15877, 23819, 35962, 54662, 83634, 128796};
    private static int[] CharacterAttackDamagePerLevel = new int[30] {   1,   2,   3,   4,   5,    6,    7,    8,    9,   10,  13,   17,   22,   29,   37,   50,   68,   91,  123,  166,   225,   315,   441,   617,   863,  1209,  1692,   2369,   3317,   4644};
    private static int[] CharacterWeaponDamagePerLevel = new int[30] {   8,   9,  11,  13,  16,   21,   27,   36,   48,   64,  86,  117,  161,  222,  309,  432,  609,  865, 1237, 1781,      2583,  3771,  5544,  8205, 12226, 18338, 27691, 42090, 64398, 99173};
    
    private static int[] CharacterEXPToLevelUp = new int[30] {   4,  10,  12,  14,  17,   21,   27,   35,   47,   62,  83,  112,  153,  209,  288,  401,  561,  791, 1124, 1607,      2314,  3355,  4898,  7200, 10656, 15877, 23816, 35962, 54662, 83634};

    private static int[] EnemyHealthPoints = new int[16] {10, 30, 70, 150, 400, 720, 2000, 3500, 6000, 12000, 25000, 60000, 120000, 170000, 300000, 1000000};
    private static int[] EnemyAttackDamage = new int[16] {   1,  3,  6,  10,  20,  30,   50,  100,  250,   400,   600,  1000,   2000,   6000,  10000,  20000};
    private static int[] EnemyEXPAward =     new int[16] {   2,  5, 11,  15,  25,  40,  100,  225,  350,   625,  1650,  2450,   4100,   7250,  11350,  20000};


    // ####################### Endurance && Arcade ####################### //

    public static int StarAmountInArcade = 15;  //arcade changed from 10
    public static int StarAmountInEndurance = 20;  //endurance changed from 12

    // star timers (peak time / dead time)
    public static float StarGrowChance = 0.55f; // 1.2f -> 0.95f -> 0.8f -> 0.7f -> 0.65f // doesn't apply to first 3 stars
    public static float StarGrowTime = 1.5f;    // 1.5f -> 1.2f // doesn't apply to first 3 stars

    public static float StarMinimumTimeDead = 0.5f; // 0.3f -> 1f -> 0.5f
    public static float StarMaximumTimeDead = 1f; // 0.8f -> 1.5f -> 1f

    public static float StarMinimumTimeOnPeak = 0.8f;   // 1f -> 0.8f -> 1.2f
    public static float StarMaximumTimeOnPeak = 1.5f;   // 1.2f -> 1.5 -> 2f

    public static float StarMinimumTimeOnPeakPostDeselect = 0.3f;   // 0.3f -> 0.15f -> 0.6f
    public static float StarMaximumTimeOnPeakPostDeselect = 0.8f;   // 0.6f -> 0.3f -> 0.8f


    public static float StartUpTime = 1.5f; // time on zoom out for next star 1.5f -> 2f


    // ####################### Arcade ####################### //

    public static float ArcadeFullTime = 10f;   // time for full fill // 5f -> 10f

    public static int ArcadePointsPerStar = 100;    // points for star
    public static int ArcadePointsPerBonusPointsStar = 1000;    // points for bonus-points star


    // ####################### Endurance ####################### //

    public static float EnduranceFullTime = 60f;    // time for full fill // 30f -> 60f

    /// <summary>
    /// Every 60 seconds in endurance mode, 0.3 is added to the speed multiplier.
    /// </summary>
    public static float EnduranceTimeBetweenMultiplierAdditions = 60f;  // time between points multiplier // 30f -> 60f
    public static float EnduranceMultiplierAddition = 0.3f;    // multiplier addition for speed manager

    public static int EndurancePointsPerStar = 50;  // points for star
    public static int EndurancePointsPerBonusPointsStar = 500;  // points for bonus-points star
    
    
    
    
    // ####################### Lists ####################### //
    
    
    public static List<int> CharacterHealthPointsPerLevelList = new List<int> (CharacterHealthPointsPerLevel);
    public static List<int> CharacterAttackDamagePerLevelList = new List<int>(CharacterAttackDamagePerLevel);
    public static List<int> ChatacterWeaponDamagePerLevelList = new List<int>(CharacterWeaponDamagePerLevel);
    public static List<int> CharacterEXPToLevelUpList = new List<int>(CharacterEXPToLevelUp);

    public static List<int> EnemyHealthPointsList = new List<int>(EnemyHealthPoints);
    public static List<int> EnemyAttackDamageList = new List<int>(EnemyAttackDamage);
    public static List<int> EnemyEXPAwardList = new List<int>(EnemyEXPAward);
}
