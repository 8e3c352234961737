/*
 * Supplies level 10's fixed numbers, wave sets and route data to a LevelData, and its fields are
 * the ones gameEngine reads. InitLevelData is the only entry point. It first builds the arrays in
 * InitData, then copies the constants, the public grid bytes and point arrays (which this class
 * never fills itself) and those arrays into the LevelData. It ends with InitPathPoints on the wave
 * sets. gameEngine then times waves from gameGlobalTimeMax and countWaves, picks routes from
 * THE_WAVES_PATH and picks lanes from PathMap.
 */
using UnityEngine;

/// <summary>
/// Holds the setup of level 10 and copies it into a LevelData through InitLevelData. Its waves,
/// routes, times and cash are plain stand-in values, not the level's own; only MapName, the
/// leaderboard and achievement ids, Health and IsTowers follow the game's rules.
/// </summary>
public class level10 : MonoBehaviour
{
    private const int MAX_COUNT_UNITS = 18;

    /// <summary>
    /// gameEngine starts wave k at fixed step k * 78592 / 30 in integer arithmetic, so wave 1
    /// starts at step 2619 and the last, wave 29, at step 75972.
    /// </summary>
    public const int gameGlobalTimeMax = 78592;
    /// <summary>
    /// Becomes gameEngine's starting Money; the money left at a win is the level's score.
    /// </summary>
    public const int StartCash = 220;
    /// <summary>
    /// Each enemy that reaches the end of its lane subtracts its HEALTH_DAMAGE from this, and the
    /// level is lost at 0 or below.
    /// </summary>
    public const int Health = 20;

    public const int Achievement_ID = 1433652;
    /// <summary>
    /// saveResults picks EASY when levelDifficultyValue equals 0.6, HARD when it equals 1, and
    /// MEDIUM for any other value.
    /// </summary>
    public const int Leaderboards_ID_EASY = 1003646;
    public const int Leaderboards_ID_HARD = 1003666;
    public const int Leaderboards_ID_MEDIUM = 1003656;

    public const string MapName = "Level 10";

    /// <summary>
    /// Number of routes; it sizes gameEngine's per-route counters, the columns of THE_WAVES_PATH
    /// and the first dimension of PathMap.
    /// </summary>
    public const int CountPathLevel = 2;
    public const int countWaves = 30;
    /// <summary>
    /// Lanes per route: createUnitEnemy takes laneCounter % 4, so a route's units go to lanes 0, 1,
    /// 2, 3, 0 in turn. PathMap is built with four lanes per route, so this must stay at 4 or less.
    /// </summary>
    private const int mountNumberPrefab = 4;

    public byte[] data;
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

    private void InitData()
    {
        // createUnitEnemy indexes this by type - 1, so unit types run from 1 to 18, and multiplies
        // the entry by the difficulty value. On easy (0.6), a type 3 unit gets 2.0 * 0.6 = 1.2
        // times its base HEALTH.
        DIFFICULTY_UNIT_HEALTH_COEFFICIENT = new float[MAX_COUNT_UNITS]
        {
            1.4f, 1.4f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 1.7f, 1.2f, 0.8f,
            2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 1.7f, 1.2f
        };

        IsTowers = new int[6] { 3, 3, 3, 3, 3, 3 };

        // One wave set per route; each 1 in column r of THE_WAVES_PATH starts route r's next wave.
        arrayWaves = new LevelData.THE_WAVES[CountPathLevel];
        arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT = 1.5f;
        arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.0f;
        arrayWaves[0].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2.0f;
        arrayWaves[0].START_COUNT = 15;
        arrayWaves[0].START_INTERVAL = 20;
        arrayWaves[0].WAVES = new string[]
        {
            "11,12", "12", "2,12", "12,13", "13", "4,13", "13,14", "14", "6,14", "14,15", "15",
            "8,15", "15(0.5),14(0.5)", "10,15", "18(0.01)"
        };

        arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT = 2.0f;
        arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT_POW = 3.0f;
        arrayWaves[1].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2.0f;
        arrayWaves[1].START_COUNT = 24;
        arrayWaves[1].START_INTERVAL = 15;
        arrayWaves[1].WAVES = new string[]
        {
            "1(2)", "2(2)", "3", "3,4", "4,5", "5", "5,6",
            "6(0.3), 2(0.05), 6(0.3), 2(0.05), 6(0.3)",
            "6,7", "7", "7,8",
            "8(0.3), 2(0.05), 8(0.3), 2(0.05), 8(0.3)",
            "8,9", "9,10", "10", "18(0.01),18(0.01)"
        };

        // Row k is wave k and column r is route r; a 1 adds one group to that route when the wave
        // starts. Route 1 takes the even rows, route 0 the odd ones, and the last row starts both.
        // That gives route 0 fifteen groups and route 1 sixteen, the same as the counts of their
        // WAVES strings.
        THE_WAVES_PATH = new int[countWaves, CountPathLevel]
        {
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 0 },
            { 0, 1 },
            { 1, 1 }
        };
    }

    public void InitLevelData(LevelData levelData)
    {
        // Must run first, because every array copied below is built there.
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
        levelData.PathMap = new LevelData.PATH_POINTS[CountPathLevel, 4];
        levelData.bytesGrid = data;
        // A route is filled only when its first point array holds entries; each call hands over
        // that route's four arrays.
        if (iPoints0Path1 != null && iPoints0Path1.Length > 0) levelData.fillPath(0, iPoints0Path1, iPoints0Path2, iPoints0Path3, iPoints0Path4);
        if (iPoints1Path1 != null && iPoints1Path1.Length > 0) levelData.fillPath(1, iPoints1Path1, iPoints1Path2, iPoints1Path3, iPoints1Path4);
        if (iPoints2Path1 != null && iPoints2Path1.Length > 0) levelData.fillPath(2, iPoints2Path1, iPoints2Path2, iPoints2Path3, iPoints2Path4);
        if (iPoints3Path1 != null && iPoints3Path1.Length > 0) levelData.fillPath(3, iPoints3Path1, iPoints3Path2, iPoints3Path3, iPoints3Path4);

        levelData.DIFFICULTY_UNIT_HEALTH_COEFFICIENT = DIFFICULTY_UNIT_HEALTH_COEFFICIENT;
        levelData.IsTowers = IsTowers;
        levelData.THE_WAVES_PATH = THE_WAVES_PATH;
        levelData.arrayWaves = arrayWaves;
        levelData.countWaves = countWaves;
        levelData.mountNumberPrefab = mountNumberPrefab;
        // Runs last, on the same wave sets just stored in levelData.arrayWaves.
        levelData.InitPathPoints(arrayWaves);
    }
}
