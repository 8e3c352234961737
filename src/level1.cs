/*
 * Holds the fixed settings of one level and copies them into a LevelData through InitLevelData.
 * InitData first builds the per-unit health coefficients, the tower table, two wave groups and the
 * wave-to-path table. InitLevelData then copies the constants and these arrays, fills the path map
 * from the point arrays, and finally calls InitPathPoints with the wave groups. The point arrays
 * and the data bytes are not assigned in this class, so they hold whatever was set on these public
 * fields.
 */
using UnityEngine;

public class level1 : MonoBehaviour {

	/// <summary>
	/// Sizes of the arrays built below: 18 health coefficients, 6 tower slots, and 4 alternative
	/// paths per path group in PathMap.
	/// </summary>
	private const int MAX_COUNT_UNITS = 18;
	private const int MAX_COUNT_TOWERS = 6;
	private const int MAX_ALTERNATIVE_PATH = 4;
	
public const int gameGlobalTimeMax = 33506; //--  maximale Zeit ( Zeit für die Welt )
public const int StartCash = 90; //--  Start Anzahl an Geld
public const int Health = 20; //--  Maximale Gegner, die auf das Objekt zum Ziel gelangen dürfen
public const int Achievement_ID = 1433742; //--  Erfolgsanzeige ID's
public const int Leaderboards_ID_EASY = 1003306; //--  LeaderBoards ID's
public const int Leaderboards_ID_HARD = 1003326;
public const int Leaderboards_ID_MEDIUM = 1003316;
public const string MapName = "Level 1"; //--  LeaderBoards Name

/// <summary>
/// Passed unchanged to LevelData.bytesGrid.
/// </summary>
public byte[] data ;

/// <summary>
/// Number of path groups. It also sizes arrayWaves and the second dimension of THE_WAVES_PATH.
/// </summary>
public const int CountPathLevel = 2;
/// <summary>
/// Point arrays for path groups 0 to 3, four alternatives per group. A group is filled into PathMap
/// only when its first array is non-null and non-empty.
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



	
/// <summary>
/// Number of waves. It is the first dimension of THE_WAVES_PATH and the length of group 1's WAVES
/// list.
/// </summary>
public const int countWaves = 15; //--  Wellenanzahl
	
	
private const int mountNumberPrefab = 2;





	
	
	
	

	
	/// <summary>
	/// Each call allocates every array anew, replacing any earlier contents of these fields.
	/// </summary>
	private void InitData(){
		
		
		//входные параметры задачи
		
		//--  Difficulty Unit Help
	DIFFICULTY_UNIT_HEALTH_COEFFICIENT = new float[MAX_COUNT_UNITS];
      // Units 0 to 9 get 0.7 and units 10 to 17 get 1.0.
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[0] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[1] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[2] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[3] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[4] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[5] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[6] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[7] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[8] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[9] = 0.7f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[10] = 1.0f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[11] = 1.0f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[12] = 1.0f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[13] = 1.0f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[14] = 1.0f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[15] = 1.0f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[16] = 1.0f;
      DIFFICULTY_UNIT_HEALTH_COEFFICIENT[17] = 1.0f;

      IsTowers = new int[MAX_COUNT_TOWERS];
      // Towers 0 and 1 are set to 3 and the other four to -1. These values pass through unchanged
      // to LevelData.IsTowers.
      IsTowers[0] = 3;
      IsTowers[1] = 3;
      IsTowers[2] = -1;
      IsTowers[3] = -1;
      IsTowers[4] = -1;
      IsTowers[5] = -1;

     

	//Настройка системы волн
    arrayWaves = new LevelData.THE_WAVES[CountPathLevel];
	
    // Both wave groups use the same coefficients, a start count of 6 and a start interval of 30.
    // They differ only in their WAVES lists: group 0 has four entries and group 1 has one per
    // wave, fifteen in all.
    arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT = 1.5f;
    arrayWaves[0].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.1f;
    arrayWaves[0].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2f;

    arrayWaves[0].START_COUNT = 6; //--  Anzahl der Gegner in der ersten Welle ( wird auch für Sound benutzt! )
    arrayWaves[0].START_INTERVAL = 30;

    arrayWaves[0].WAVES = new string[4];
    arrayWaves[0].WAVES[0] = "11,11";
    arrayWaves[0].WAVES[1] = "11,12"; //-- SoundWave - User infotext der das Welle beschreibt
    arrayWaves[0].WAVES[2] = "12,13";
    arrayWaves[0].WAVES[3] = "14";




    arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT = 1.5f;
    arrayWaves[1].DIFFICULTY_COUNT_COEFFICIENT_POW = 2.1f;
    arrayWaves[1].DIFFICULTY_INTERVAL_COEFFICIENT_POW = 2f;
	
    arrayWaves[1].START_COUNT = 6; //--  Anzahl der Gegner in der ersten Welle ( wird auch für Sound benutzt! )
    arrayWaves[1].START_INTERVAL = 30;

    arrayWaves[1].WAVES = new string[countWaves];
    arrayWaves[1].WAVES[0] = "1";
    arrayWaves[1].WAVES[1] = "1"; //-- SoundWave - User infotext der das Welle beschreibt
    arrayWaves[1].WAVES[2] = "1";
    arrayWaves[1].WAVES[3] = "2";
    arrayWaves[1].WAVES[4] = "2";
    arrayWaves[1].WAVES[5] = "3";
    arrayWaves[1].WAVES[6] = "3";
    arrayWaves[1].WAVES[7] = "3, 4";
    arrayWaves[1].WAVES[8] = "3, 4, 2";
    arrayWaves[1].WAVES[9] = "5";
    arrayWaves[1].WAVES[10] = "3";
    // Some entries give a decimal in parentheses after a number. All strings are handed to
    // LevelData exactly as written.
    arrayWaves[1].WAVES[11] = "5(0.5),  2(0.05), 4(0.4), 2(0.05)";
    arrayWaves[1].WAVES[12] = "5(0.30), 6(0.40), 5(0.30)";
    arrayWaves[1].WAVES[13] = "6(0.6),  2(0.05), 6(0.3), 2(0.05)";
    arrayWaves[1].WAVES[14] = "16(0.01)";




	
	//Выбор пути
    THE_WAVES_PATH =  new int[countWaves,CountPathLevel];
    // Row w, column g holds the value for wave w in group g. Here column 0 is 0 and column 1 is 1
    // for all fifteen waves.
    THE_WAVES_PATH[0,0] = 0;
    THE_WAVES_PATH[1,0] = 0;
    THE_WAVES_PATH[2,0] = 0;
    THE_WAVES_PATH[3,0] = 0;
    THE_WAVES_PATH[4,0] = 0;
    THE_WAVES_PATH[5,0] = 0;
    THE_WAVES_PATH[6,0] = 0;
    THE_WAVES_PATH[7,0] = 0;
    THE_WAVES_PATH[8,0] = 0;
    THE_WAVES_PATH[9,0] = 0;
    THE_WAVES_PATH[10,0] = 0;
    THE_WAVES_PATH[11,0] = 0;
    THE_WAVES_PATH[12,0] = 0;
    THE_WAVES_PATH[13,0] = 0;
    THE_WAVES_PATH[14,0] = 0;
    THE_WAVES_PATH[0,1] = 1;
    THE_WAVES_PATH[1,1] = 1;
    THE_WAVES_PATH[2,1] = 1;
    THE_WAVES_PATH[3,1] = 1;
    THE_WAVES_PATH[4,1] = 1;
    THE_WAVES_PATH[5,1] = 1;
    THE_WAVES_PATH[6,1] = 1;
    THE_WAVES_PATH[7,1] = 1;
    THE_WAVES_PATH[8,1] = 1;
    THE_WAVES_PATH[9,1] = 1;
    THE_WAVES_PATH[10,1] = 1;
    THE_WAVES_PATH[11,1] = 1;
    THE_WAVES_PATH[12,1] = 1;
    THE_WAVES_PATH[13,1] = 1;
    THE_WAVES_PATH[14,1] = 1;





	}



	
	//--- Здесь настройка игрового уровня
	// входной параметр это данные уровня игры
	public void InitLevelData(LevelData levelData){
	
		// InitData builds the arrays copied below, so it has to run first.
		InitData();
		
		//-- тут если не установленны в расширеных параметрах
		
		levelData.gameGlobalTimeMax= gameGlobalTimeMax; //--  maximale Zeit ( Zeit für die Welt )
		levelData.StartCash= StartCash; //--  Start Anzahl an Geld
		levelData.Health = Health; //--  Maximale Gegner, die auf das Objekt zum Ziel gelangen dürfen
		levelData.Achievement_ID= Achievement_ID; //--  Erfolgsanzeige ID's
		levelData.Leaderboards_ID_EASY= Leaderboards_ID_EASY; //--  LeaderBoards ID's
		levelData.Leaderboards_ID_HARD= Leaderboards_ID_HARD;
		levelData.Leaderboards_ID_MEDIUM= Leaderboards_ID_MEDIUM;
		levelData.MapName= MapName; //--  LeaderBoards Name
		
		
		levelData.CountPathLevel = CountPathLevel;
		// PathMap gets one row per path group and four columns for the alternatives. fillPath
		// writes one group's row from its four point arrays.
		levelData.PathMap = new LevelData.PATH_POINTS[CountPathLevel,MAX_ALTERNATIVE_PATH];
		levelData.bytesGrid = data;
		
		// A group whose first array is null or empty is skipped, and its PathMap row stays
		// unfilled.
		if (iPoints0Path1!=null && iPoints0Path1.Length>0) 
      	levelData.fillPath(0,iPoints0Path1,iPoints0Path2,iPoints0Path3,iPoints0Path4);
	
		if (iPoints1Path1!=null && iPoints1Path1.Length>0) 
      	levelData.fillPath(1,iPoints1Path1,iPoints1Path2,iPoints1Path3,iPoints1Path4);
	
		if (iPoints2Path1!=null && iPoints2Path1.Length>0) 
      	levelData.fillPath(2,iPoints2Path1,iPoints2Path2,iPoints2Path3,iPoints2Path4);
	
		if (iPoints3Path1!=null && iPoints3Path1.Length>0) 
      	levelData.fillPath(3,iPoints3Path1,iPoints3Path2,iPoints3Path3,iPoints3Path4);
	
		// The arrays are assigned by reference, so LevelData shares them with this component.
		levelData.DIFFICULTY_UNIT_HEALTH_COEFFICIENT = DIFFICULTY_UNIT_HEALTH_COEFFICIENT;
		
		levelData.IsTowers = IsTowers;
		
		levelData.THE_WAVES_PATH = THE_WAVES_PATH;
		
		levelData.arrayWaves = arrayWaves;
       levelData.countWaves = countWaves;
		
		levelData.mountNumberPrefab = mountNumberPrefab;
	
		// Runs last, after countWaves, the path map and the wave data are set on LevelData.
		levelData.InitPathPoints(arrayWaves);
		
		
	}
	
	
}
