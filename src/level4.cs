/*
 * Builds the fixed configuration of one wave-based level and copies it into a LevelData object.
 * InitLevelData is the entry point. It first runs InitData, which rebuilds the unit health
 * coefficients, the tower list, one wave set per route and the wave-to-route table. It then copies
 * those values, the constants, the byte grid and the route point arrays onto levelData, and
 * finishes with InitPathPoints. Because InitData creates new arrays each time, every call hands
 * levelData fresh copies.
 */
using UnityEngine;


public class level4 : MonoBehaviour
{
    /// <summary>
    /// Length of DIFFICULTY_UNIT_HEALTH_COEFFICIENT; InitData sets every index from 0 to 17.
    /// </summary>
    private const int MAX_COUNT_UNITS = 18;

    public const int gameGlobalTimeMax = 66036;
    public const int StartCash = 250;
    public const int Health = 20;

    public const int Achievement_ID = 1433712;

    public const int Leaderboards_ID_EASY = 1003416;
    public const int Leaderboards_ID_HARD = 1003436;
    public const int Leaderboards_ID_MEDIUM = 1003426;

    public const string MapName = "Level 4";

    /// <summary>
    /// Sizes three things: arrayWaves, the second dimension of THE_WAVES_PATH and the first
    /// dimension of PathMap.
    /// </summary>
    public const int CountPathLevel = 3;
    /// <summary>
    /// Row count of THE_WAVES_PATH. Because the array is created with fixed sizes and an
    /// initializer, the initializer must have exactly 30 rows of 3 values or the code does not
    /// compile.
    /// </summary>
    public const int countWaves = 30;
    private const int mountNumberPrefab = 3;

    /// <summary>
    /// This class never fills this array; InitLevelData passes it on unchanged as
    /// levelData.bytesGrid.
    /// </summary>
    public byte[] data;
    /// <summary>
    /// Each route index from 0 to 3 has four point arrays. They go to fillPath only when that
    /// route's Path1 array is non-null and non-empty.
    /// </summary>
    public int[] iPoints0Path1;
    public int[] iPoints0Path2;
    public int[] iPoints0Path3;
    public int[] iPoints0Path4;
    public int[] iPoints1Path1;
    public int[] iPoints1Path2;
    public int[] iPoints1Path3;
    public int[] iPoints1Path4;
    public int[] iPoints2Path1;
    public int[] iPoints2Path2;
    public int[] iPoints2Path3;
    public int[] iPoints2Path4;
    public int[] iPoints3Path1;
    public int[] iPoints3Path2;
    public int[] iPoints3Path3;
    public int[] iPoints3Path4;
    public float[] DIFFICULTY_UNIT_HEALTH_COEFFICIENT;
    public int[] IsTowers;
    public int[,] THE_WAVES_PATH;
    public LevelData.THE_WAVES[] arrayWaves;


    void InitData()
    {
        // A new array is made on every call, so no earlier values carry over.
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT = new float[MAX_COUNT_UNITS];

        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[0] = 1.0f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[1] = 1.00f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[2] = 1.4f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[3] = 1.4f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[4] = 1.2f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[5] = 1.0f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[6] = 0.8f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[7] = 0.55f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[8] = 0.45f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[9] = 0.45f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[10] = 1.5f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[11] = 1.9f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[12] = 1.9f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[13] = 1.9f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[14] = 1.9f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[15] = 1.15f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[16] = 1.15f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[17] = 1.15f;

        //////////////////////////////////////
        IsTowers = new int[6] { 3, 3, 3, 3, 3, -1 };

        // There is one wave set per route (CountPathLevel, 3). Fields are set on each
        // element in place with no new, so each element must already exist as a value when the
        // array is created.
        arrayWaves = new LevelData.THE_WAVES[CountPathLevel];
        arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT = 1.3f;
        arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.0f;
        arrayWaves[0].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2.00f;
        arrayWaves[0].START_COUNT = 13;
        arrayWaves[0].START_INTERVAL = 25;
        // The three wave sets differ in length: 10 entries here, 18 for route 1 and 16 for route
        // 2. The strings are kept exactly as written, including spaces and parenthesized numbers.
        arrayWaves[0].WAVES = new string[] {
                "11",
                "12",
                 "11",
                 "13",
                "11",
                 "13",
                "14",
                "13,14",
                 "14",
                 "14",
            };

         arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT = 1.500f;
        arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.7f;
        arrayWaves[1].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2.00f;
        arrayWaves[1].START_COUNT = 20;
        arrayWaves[1].START_INTERVAL = 20;
        arrayWaves[1].WAVES = new string[] 
        {
            "1",
            "1,2",
            "3",
            "1,2,3,4",
            "3",
            "3,4",
            "3, 4, 5",
            "5",
            "6",
            "6",
            "6,7",
            "7",
            "7(0.7), 6(0.1), 5(0.1), 4(0.1)",
            "8",
            "8",
            "8(0.4), 2(0.05), 8(0.4), 2(0.05), 8(0.1)",
            "9",
            "16(0.01)"
            };


        arrayWaves[2].DIFFICULTY_COUNT_COEFFICIENT = 1.500f;
        arrayWaves[2].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.7f;
        arrayWaves[2].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2.00f;
        arrayWaves[2].START_COUNT = 25;
        arrayWaves[2].START_INTERVAL = 20;
        arrayWaves[2].WAVES = new string[] 
        {
            "1",
            "1(0.1), 2(0.1), 1(0.1), 2(0.1), 1(0.1), 2(0.1), 1(0.1), 2(0.1), 1(0.1), 2(0.1)",
            "2",
            "3",
            "3,1",
            "3,4",
            "3(0.5), 4(0.2), 2(0.05), 4(0.2), 2(0.05)",
            "4,5",
            "5, 2, 6",
            "6",
            "6,7",
            "7",
            "7(0.4), 2(0.05), 7(0.4), 2(0.05), 7(0.1)",
            "8(0.2), 2(0.01), 8(0.2), 2(0.01), 8(0.2), 2(0.01), 8(0.2), 2(0.01), 8(0.15), 2(0.01)",
            "9",
            "17(0.01)"
            };

        // Row is the wave index (0 to 29), column is the route (0 to 2), and each value is 0 or 1.
        // For example, row 15 {1,1,1} flags all three routes, while row 19 {1,0,0} flags only
        // route 0. Each column has as many 1s as that route has WAVES entries: column 0 has 10,
        // column 1 has 18 and column 2 has 16.
        THE_WAVES_PATH = new int[countWaves, CountPathLevel]
        {
            { 0, 1, 0 },
            { 0, 0, 1 },
            { 0, 1, 0 },
            { 0, 1, 1 },
            { 0, 1, 0 },
            { 0, 0, 1 },
            { 0, 1, 0 },
            { 1, 0, 1 },
            { 0, 1, 0 },
            { 1, 0, 1 },
            { 0, 1, 1 },
            { 1, 0, 1 },
            { 0, 1, 0 },
            { 1, 0, 1 },
            { 0, 1, 0 },
            { 1, 1, 1 },
            { 0, 1, 0 },
            { 1, 0, 1 },
            { 1, 1, 1 },
            { 1, 0, 0 },
            { 0, 1, 0 },
            { 0, 0, 1 },
            { 0, 1, 0 },
            { 1, 0, 1 },
            { 0, 1, 0 },
            { 1, 0, 1 },
            { 0, 1, 0 },
            { 0, 0, 1 },
            { 0, 1, 0 },
            { 0, 1, 1 }
        };
       
    }



    /// <summary>
    /// levelData is dereferenced without a check, so it must not be null. InitData has to run
    /// first; without it, the array fields copied below would be null or stale.
    /// </summary>
    public void InitLevelData(LevelData levelData)
    {
       
        InitData();
        levelData.gameGlobalTimeMax = gameGlobalTimeMax;
        levelData.StartCash = StartCash;
        levelData.Health = Health;
        levelData.Achievement_ID = Achievement_ID;
        levelData.Leaderboards_ID_EASY = Leaderboards_ID_EASY;
        levelData.Leaderboards_ID_HARD = Leaderboards_ID_HARD;
        levelData.Leaderboards_ID_MEDIUM = Leaderboards_ID_MEDIUM;
        levelData.MapName = MapName;

        levelData.CountPathLevel = CountPathLevel;

        // Allocated as 3 by 4 before the fillPath calls and before InitPathPoints, which run later
        // in this method.
        levelData.PathMap = new LevelData.PATH_POINTS[CountPathLevel, 4];

        // Arrays are reference types, so levelData and this component share the same grid array
        // rather than a copy.
        levelData.bytesGrid = data;
        // A route whose Path1 array is missing or empty is skipped, so its PathMap row keeps
        // default values.
        if (iPoints0Path1 != null && iPoints0Path1.Length > 0) levelData.fillPath(0, iPoints0Path1, iPoints0Path2, iPoints0Path3, iPoints0Path4);
        if (iPoints1Path1 != null && iPoints1Path1.Length > 0) levelData.fillPath(1, iPoints1Path1, iPoints1Path2, iPoints1Path3, iPoints1Path4);
        if (iPoints2Path1 != null && iPoints2Path1.Length > 0) levelData.fillPath(2, iPoints2Path1, iPoints2Path2, iPoints2Path3, iPoints2Path4);
        if (iPoints3Path1 != null && iPoints3Path1.Length > 0) levelData.fillPath(3, iPoints3Path1, iPoints3Path2, iPoints3Path3, iPoints3Path4);

        // These assignments share arrays as well, so later changes to either side's arrays show on
        // both.
        levelData.DIFFICULTY_UNIT_HEALTH_COEFFICIENT = DIFFICULTY_UNIT_HEALTH_COEFFICIENT;

        // The tower list has six entries: five 3s followed by a final -1.
        levelData.IsTowers = IsTowers;
        levelData.THE_WAVES_PATH = THE_WAVES_PATH;
        levelData.arrayWaves = arrayWaves;
        levelData.countWaves = countWaves;
        levelData.mountNumberPrefab = mountNumberPrefab;
        // Runs last, after PathMap, the route points and arrayWaves are all in place on levelData.
        levelData.InitPathPoints(arrayWaves);
    }



}
