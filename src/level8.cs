/*
 * Builds the fixed configuration for one map and hands it to a LevelData object. InitLevelData is
 * the entry point: it first calls InitData to build the health coefficient, tower, wave and
 * wave-to-path tables. It then copies the constants and those tables into levelData, fills its
 * path map from the point arrays, and finally calls InitPathPoints. The byte grid and the sixteen
 * point arrays are never assigned in this class, so they must be set on the component, for example
 * in the Unity Inspector. The tables are rebuilt on every InitLevelData call, and levelData
 * receives references to the same arrays this component holds.
 */
using UnityEngine;

public class level8 : MonoBehaviour
{
    /// <summary>
    /// Sizes DIFFICULTY_UNIT_HEALTH_COEFFICIENT; 18 gives indexes 0 to 17, and InitData sets every
    /// one of them.
    /// </summary>
    const int MAX_COUNT_UNITS = 18;


    /// <summary>
    /// These constants are copied one to one into levelData fields of the same name in
    /// InitLevelData, so a value changed here is what levelData receives.
    /// </summary>
    public const int gameGlobalTimeMax = 78592;
    public const int StartCash = 180;
    public const int Health = 20;

    public const int Achievement_ID = 1433672;
    public const int Leaderboards_ID_EASY = 1003576;
    public const int Leaderboards_ID_HARD = 1003596;
    public const int Leaderboards_ID_MEDIUM = 1003586;

    public const string MapName = "Level 8";
    /// <summary>
    /// Sizes arrayWaves, the second dimension of THE_WAVES_PATH and the first dimension of PathMap.
    /// InitData writes arrayWaves[0..3] and columns 0 to 3 by fixed index, and InitLevelData has
    /// exactly four fillPath blocks, so changing this value means changing all of those by hand.
    /// </summary>
    public const int CountPathLevel = 4;
    /// <summary>
    /// Number of rows in THE_WAVES_PATH; InitData writes rows 0 to 29 in each column.
    /// </summary>
    public const int countWaves = 30;
    /// <summary>
    /// Second dimension of PathMap, also copied into levelData so it can read the same size.
    /// </summary>
    const int mountNumberPrefab = 4;

    /// <summary>
    /// Not parsed or checked here; it is handed to levelData.bytesGrid unchanged.
    /// </summary>
    public byte[] data;
    /// <summary>
    /// Group N (iPointsN...) is passed to fillPath with index N. A group is used only when its
    /// Path1 array is non-null and non-empty; the other three arrays of the group are passed as
    /// they are.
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
    /// <summary>
    /// Public, but InitData replaces this and the three tables below with new arrays on every
    /// InitLevelData call, so values set on them before that call are lost.
    /// </summary>
    public float[] DIFFICULTY_UNIT_HEALTH_COEFFICIENT;
    public int[] IsTowers;
    public int[,] THE_WAVES_PATH;
    public LevelData.THE_WAVES[] arrayWaves;


    /// <summary>
    /// Fills the four tables with fixed values; it only writes fields of this component and touches
    /// no LevelData.
    /// </summary>
    private void InitData()
    {
        // All 18 slots are set below, so no entry keeps the default 0. Values range from 0.7 at
        // index 9 to 2 at indexes 2 to 5.
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT = new float[MAX_COUNT_UNITS];
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[0] = 1f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[1] = 1f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[2] = 2f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[3] = 2f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[4] = 2f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[5] = 2f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[6] = 1.95f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[7] = 1.5f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[8] = 1f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[9] = 0.7f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[10] = 1.8f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[11] = 1.8f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[12] = 1.8f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[13] = 1.8f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[14] = 1.8f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[15] = 1.8f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[16] = 1.5f;
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT[17] = 1f;
        // Six entries, each set to 3.
        IsTowers = new int[6];
        IsTowers[0] = 3;
        IsTowers[1] = 3;
        IsTowers[2] = 3;
        IsTowers[3] = 3;
        IsTowers[4] = 3;
        IsTowers[5] = 3;
        // One entry per CountPathLevel index. Each gets three difficulty coefficients, a start
        // count, a start interval and its own WAVES list, with list lengths of 8, 16, 15 and 15.
        // The wave strings are stored only as text here; parsing them happens outside this class.
        arrayWaves = new LevelData.THE_WAVES[CountPathLevel];
        arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT = 1.5f;
        arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT_POW = 1.8f;
        arrayWaves[0].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2f;
        arrayWaves[0].START_COUNT = 13;
        arrayWaves[0].START_INTERVAL = 20;
        arrayWaves[0].WAVES = new string[8];
        // Entry 0 has only eight waves, each a single number, and uses the lowest coefficients:
        // 1.5 and a 1.8 power, against 2 and powers of 2.7 to 3 for the other entries.
        arrayWaves[0].WAVES[0] = "11";
        arrayWaves[0].WAVES[1] = "11";
        arrayWaves[0].WAVES[2] = "12";
        arrayWaves[0].WAVES[3] = "12";
        arrayWaves[0].WAVES[4] = "12";
        arrayWaves[0].WAVES[5] = "13";
        arrayWaves[0].WAVES[6] = "14";
        arrayWaves[0].WAVES[7] = "15";
        arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT = 2f;
        arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.8f;
        arrayWaves[1].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2f;
        arrayWaves[1].START_COUNT = 20;
        arrayWaves[1].START_INTERVAL = 20;
        arrayWaves[1].WAVES = new string[16];
        // Start count rises across the entries, 13, 20, 22 and 24, while start interval drops from
        // 20 to 15 for entries 2 and 3.
        arrayWaves[1].WAVES[0] = "3,1(2)";
        arrayWaves[1].WAVES[1] = "3,1(2.5)";
        arrayWaves[1].WAVES[2] = "3,2(2.5)";
        arrayWaves[1].WAVES[3] = "3,2(2.5)";
        arrayWaves[1].WAVES[4] = "4,5";
        arrayWaves[1].WAVES[5] = "4,5";
        arrayWaves[1].WAVES[6] = "5,6";
        arrayWaves[1].WAVES[7] = "6";
        arrayWaves[1].WAVES[8] = "6,7";
        arrayWaves[1].WAVES[9] = "7";
        arrayWaves[1].WAVES[10] = "6,7,8";
        arrayWaves[1].WAVES[11] = "8";
        arrayWaves[1].WAVES[12] = "9";
        arrayWaves[1].WAVES[13] = "9";
        arrayWaves[1].WAVES[14] = "9,10";
        // Entries 1, 2 and 3 all end with this same string; entry 0 ends with "15" instead.
        arrayWaves[1].WAVES[15] = "17(0.01),17(0.01),17(0.01),17(0.01)";
        arrayWaves[2].DIFFICULTY_COUNT_COEFFICIENT = 2f;
        arrayWaves[2].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.7f;
        arrayWaves[2].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2f;
        arrayWaves[2].START_COUNT = 22;
        arrayWaves[2].START_INTERVAL = 15;
        arrayWaves[2].WAVES = new string[15];
        arrayWaves[2].WAVES[0] = "3,2(1.5)";
        arrayWaves[2].WAVES[1] = "3(1.5)";
        arrayWaves[2].WAVES[2] = "4";
        arrayWaves[2].WAVES[3] = "4(2)";
        arrayWaves[2].WAVES[4] = "5";
        arrayWaves[2].WAVES[5] = "4,5";
        // Some strings have a space after each comma and others do not; both forms are stored
        // verbatim, so whatever reads them must accept either.
        arrayWaves[2].WAVES[6] = "5(0.3), 2(0.05), 5(0.3), 2(0.05), 5(0.3)";
        arrayWaves[2].WAVES[7] = "5,6";
        arrayWaves[2].WAVES[8] = "6";
        arrayWaves[2].WAVES[9] = "6(0.3), 2(0.05), 6(0.3), 2(0.05), 6(0.3)";
        arrayWaves[2].WAVES[10] = "6(1.5),7";
        arrayWaves[2].WAVES[11] = "7(0.3), 2(0.05), 8(0.3), 2(0.05), 7(0.3)";
        arrayWaves[2].WAVES[12] = "8,9";
        arrayWaves[2].WAVES[13] = "9(0.3), 2(0.05), 10(0.3), 2(0.05), 9(0.3)";
        arrayWaves[2].WAVES[14] = "17(0.01),17(0.01),17(0.01),17(0.01)";
        arrayWaves[3].DIFFICULTY_COUNT_COEFFICIENT = 2f;
        arrayWaves[3].DIFFICULTY_COUNT_COEFFICIENT_POW = 3f;
        arrayWaves[3].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2f;
        arrayWaves[3].START_COUNT = 24;
        arrayWaves[3].START_INTERVAL = 15;
        arrayWaves[3].WAVES = new string[15];
        arrayWaves[3].WAVES[0] = "1(2)";
        arrayWaves[3].WAVES[1] = "2(2)";
        arrayWaves[3].WAVES[2] = "3";
        arrayWaves[3].WAVES[3] = "3,4";
        arrayWaves[3].WAVES[4] = "4";
        arrayWaves[3].WAVES[5] = "5";
        arrayWaves[3].WAVES[6] = "4(0.3), 2(0.05), 4(0.3), 2(0.05), 4(0.3)";
        arrayWaves[3].WAVES[7] = "4";
        arrayWaves[3].WAVES[8] = "5";
        arrayWaves[3].WAVES[9] = "6(0.3), 2(0.05), 6(0.3), 2(0.05), 6(0.3)";
        arrayWaves[3].WAVES[10] = "7";
        arrayWaves[3].WAVES[11] = "8(0.3), 2(0.05), 8(0.3), 2(0.05), 8(0.3)";
        arrayWaves[3].WAVES[12] = "9";
        arrayWaves[3].WAVES[13] = "10";
        arrayWaves[3].WAVES[14] = "17(0.01),17(0.01),17(0.01),17(0.01)";

        // Rows are indexed by wave number 0 to 29 and columns by 0 to 3. Every cell is set
        // explicitly to 0 or 1, column by column.
        THE_WAVES_PATH = new int[countWaves, CountPathLevel];
        // Column 0 is 1 only on rows 4, 8, 12, 16, 18, 22, 26 and 28; the gap between 1s shrinks
        // from four rows to two near 16 to 18 and again at 26 to 28.
        THE_WAVES_PATH[0, 0] = 0;
        THE_WAVES_PATH[1, 0] = 0;
        THE_WAVES_PATH[2, 0] = 0;
        THE_WAVES_PATH[3, 0] = 0;
        THE_WAVES_PATH[4, 0] = 1;
        THE_WAVES_PATH[5, 0] = 0;
        THE_WAVES_PATH[6, 0] = 0;
        THE_WAVES_PATH[7, 0] = 0;
        THE_WAVES_PATH[8, 0] = 1;
        THE_WAVES_PATH[9, 0] = 0;
        THE_WAVES_PATH[10, 0] = 0;
        THE_WAVES_PATH[11, 0] = 0;
        THE_WAVES_PATH[12, 0] = 1;
        THE_WAVES_PATH[13, 0] = 0;
        THE_WAVES_PATH[14, 0] = 0;
        THE_WAVES_PATH[15, 0] = 0;
        THE_WAVES_PATH[16, 0] = 1;
        THE_WAVES_PATH[17, 0] = 0;
        THE_WAVES_PATH[18, 0] = 1;
        THE_WAVES_PATH[19, 0] = 0;
        THE_WAVES_PATH[20, 0] = 0;
        THE_WAVES_PATH[21, 0] = 0;
        THE_WAVES_PATH[22, 0] = 1;
        THE_WAVES_PATH[23, 0] = 0;
        THE_WAVES_PATH[24, 0] = 0;
        THE_WAVES_PATH[25, 0] = 0;
        THE_WAVES_PATH[26, 0] = 1;
        THE_WAVES_PATH[27, 0] = 0;
        THE_WAVES_PATH[28, 0] = 1;
        THE_WAVES_PATH[29, 0] = 0;
        // Column 1 is 1 on even rows and 0 on odd rows, except that row 29 is also 1. Rows 28 and
        // 29 are therefore its only two consecutive 1s.
        THE_WAVES_PATH[0, 1] = 1;
        THE_WAVES_PATH[1, 1] = 0;
        THE_WAVES_PATH[2, 1] = 1;
        THE_WAVES_PATH[3, 1] = 0;
        THE_WAVES_PATH[4, 1] = 1;
        THE_WAVES_PATH[5, 1] = 0;
        THE_WAVES_PATH[6, 1] = 1;
        THE_WAVES_PATH[7, 1] = 0;
        THE_WAVES_PATH[8, 1] = 1;
        THE_WAVES_PATH[9, 1] = 0;
        THE_WAVES_PATH[10, 1] = 1;
        THE_WAVES_PATH[11, 1] = 0;
        THE_WAVES_PATH[12, 1] = 1;
        THE_WAVES_PATH[13, 1] = 0;
        THE_WAVES_PATH[14, 1] = 1;
        THE_WAVES_PATH[15, 1] = 0;
        THE_WAVES_PATH[16, 1] = 1;
        THE_WAVES_PATH[17, 1] = 0;
        THE_WAVES_PATH[18, 1] = 1;
        THE_WAVES_PATH[19, 1] = 0;
        THE_WAVES_PATH[20, 1] = 1;
        THE_WAVES_PATH[21, 1] = 0;
        THE_WAVES_PATH[22, 1] = 1;
        THE_WAVES_PATH[23, 1] = 0;
        THE_WAVES_PATH[24, 1] = 1;
        THE_WAVES_PATH[25, 1] = 0;
        THE_WAVES_PATH[26, 1] = 1;
        THE_WAVES_PATH[27, 1] = 0;
        THE_WAVES_PATH[28, 1] = 1;
        THE_WAVES_PATH[29, 1] = 1;
        // Column 2 is 1 on odd rows and 0 on even rows, the reverse of column 1; for example, row
        // 0 reads 0, 1, 0, 0 across the four columns.
        THE_WAVES_PATH[0, 2] = 0;
        THE_WAVES_PATH[1, 2] = 1;
        THE_WAVES_PATH[2, 2] = 0;
        THE_WAVES_PATH[3, 2] = 1;
        THE_WAVES_PATH[4, 2] = 0;
        THE_WAVES_PATH[5, 2] = 1;
        THE_WAVES_PATH[6, 2] = 0;
        THE_WAVES_PATH[7, 2] = 1;
        THE_WAVES_PATH[8, 2] = 0;
        THE_WAVES_PATH[9, 2] = 1;
        THE_WAVES_PATH[10, 2] = 0;
        THE_WAVES_PATH[11, 2] = 1;
        THE_WAVES_PATH[12, 2] = 0;
        THE_WAVES_PATH[13, 2] = 1;
        THE_WAVES_PATH[14, 2] = 0;
        THE_WAVES_PATH[15, 2] = 1;
        THE_WAVES_PATH[16, 2] = 0;
        THE_WAVES_PATH[17, 2] = 1;
        THE_WAVES_PATH[18, 2] = 0;
        THE_WAVES_PATH[19, 2] = 1;
        THE_WAVES_PATH[20, 2] = 0;
        THE_WAVES_PATH[21, 2] = 1;
        THE_WAVES_PATH[22, 2] = 0;
        THE_WAVES_PATH[23, 2] = 1;
        THE_WAVES_PATH[24, 2] = 0;
        THE_WAVES_PATH[25, 2] = 1;
        THE_WAVES_PATH[26, 2] = 0;
        THE_WAVES_PATH[27, 2] = 1;
        THE_WAVES_PATH[28, 2] = 0;
        THE_WAVES_PATH[29, 2] = 1;
        // Column 3 matches column 2 cell for cell. Row 29 is the only row with three 1s, in
        // columns 1, 2 and 3.
        THE_WAVES_PATH[0, 3] = 0;
        THE_WAVES_PATH[1, 3] = 1;
        THE_WAVES_PATH[2, 3] = 0;
        THE_WAVES_PATH[3, 3] = 1;
        THE_WAVES_PATH[4, 3] = 0;
        THE_WAVES_PATH[5, 3] = 1;
        THE_WAVES_PATH[6, 3] = 0;
        THE_WAVES_PATH[7, 3] = 1;
        THE_WAVES_PATH[8, 3] = 0;
        THE_WAVES_PATH[9, 3] = 1;
        THE_WAVES_PATH[10, 3] = 0;
        THE_WAVES_PATH[11, 3] = 1;
        THE_WAVES_PATH[12, 3] = 0;
        THE_WAVES_PATH[13, 3] = 1;
        THE_WAVES_PATH[14, 3] = 0;
        THE_WAVES_PATH[15, 3] = 1;
        THE_WAVES_PATH[16, 3] = 0;
        THE_WAVES_PATH[17, 3] = 1;
        THE_WAVES_PATH[18, 3] = 0;
        THE_WAVES_PATH[19, 3] = 1;
        THE_WAVES_PATH[20, 3] = 0;
        THE_WAVES_PATH[21, 3] = 1;
        THE_WAVES_PATH[22, 3] = 0;
        THE_WAVES_PATH[23, 3] = 1;
        THE_WAVES_PATH[24, 3] = 0;
        THE_WAVES_PATH[25, 3] = 1;
        THE_WAVES_PATH[26, 3] = 0;
        THE_WAVES_PATH[27, 3] = 1;
        THE_WAVES_PATH[28, 3] = 0;
        THE_WAVES_PATH[29, 3] = 1;    
    }

    /// <summary>
    /// Must be called before levelData is used for this map. Every call rebuilds the tables and
    /// overwrites the listed levelData fields, including PathMap.
    /// </summary>
    public void InitLevelData(LevelData levelData)
    {
        // Runs first so the tables exist before they are copied below; on a first call without it,
        // levelData would get null arrays.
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
        // A new 4 by 4 PathMap replaces any earlier one before the fillPath calls write into
        // levelData. Groups skipped below leave their parts of PathMap at default values.
        levelData.PathMap = new LevelData.PATH_POINTS[CountPathLevel, mountNumberPrefab];
        levelData.bytesGrid = data;


        // Only the Path1 array decides whether the group is used; if it is null or empty, all four
        // arrays of that group are ignored.
        if (iPoints0Path1 != null && iPoints0Path1.Length > 0)
        {
            levelData.fillPath(0, iPoints0Path1, iPoints0Path2, iPoints0Path3, iPoints0Path4);
        }
        if (iPoints1Path1 != null && iPoints1Path1.Length > 0)
        {
            levelData.fillPath(1, iPoints1Path1, iPoints1Path2, iPoints1Path3, iPoints1Path4);
        }
        if (iPoints2Path1 != null && iPoints2Path1.Length > 0)
        {
            levelData.fillPath(2, iPoints2Path1, iPoints2Path2, iPoints2Path3, iPoints2Path4);
        }
        if (iPoints3Path1 != null && iPoints3Path1.Length > 0)
        {
            levelData.fillPath(3, iPoints3Path1, iPoints3Path2, iPoints3Path3, iPoints3Path4);
        }


        // These are array references, not copies, so levelData and this component share the same
        // arrays until the next InitData call replaces this component's fields.
        levelData.DIFFICULTY_UNIT_HEALTH_COEFFICIENT = this.DIFFICULTY_UNIT_HEALTH_COEFFICIENT;
        levelData.IsTowers = IsTowers;
        levelData.THE_WAVES_PATH = THE_WAVES_PATH;
        levelData.arrayWaves = arrayWaves;
        levelData.countWaves = countWaves;
        levelData.mountNumberPrefab = mountNumberPrefab;

        // Called last, after every field above is set, so it sees the finished levelData;
        // arrayWaves is passed explicitly as well as being stored on levelData.
        levelData.InitPathPoints(arrayWaves);
    }

}
