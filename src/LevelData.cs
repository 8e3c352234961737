/*
 * Holds one level's enemy stat table, road paths and wave schedule, and turns compact level input
 * into the arrays used at play time. InitUnitEnemyData has to run first: it fills the 18-entry
 * stat table and finds the DataManager, and LoadLevel and InitPathPoints both read what it sets.
 * LoadLevel hands this object to whichever levelN component sits on the same GameObject. fillPath
 * turns integer point lists into Catmull-Rom vertex arrays in PathMap. InitPathPoints expands each
 * wave's type text and difficulty curves into flat type, interval and count arrays, with -1 ending
 * each wave.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
    public gameEngine gEngine;

    /// <summary>
    /// Number of alternative paths per road. fillPath fills exactly this many entries in the second
    /// dimension of PathMap.
    /// </summary>
    private const int MAX_ALTERNATIVE_PATH = 4;


    /// <summary>
    /// Stats for one enemy type. HEALTH also sets the type's cost factor (HEALTH / BASE_HEALTH) in
    /// InitPathPoints, and VELOSITY scales its counts and spawn intervals there.
    /// </summary>
    public struct UNIT_ENEMY_DATA {
        public float    HEALTH;
        public int      HEALTH_DAMAGE;    
        public int      MONEY;
        public string   UnitName;
        public float    VELOSITY;
        public bool     isAir;
        public float    width;
        public float    height;
        public string   imageName;
        public bool     isAnimated;
    };
    /// <summary>
    /// Indexed 0 to 17. A type number t in wave text refers to entry t - 1.
    /// </summary>
    public UNIT_ENEMY_DATA[] unitEnemyData;

    public struct PATH_POINTS {
        public Vector2[] PointsPath;
    };
    /// <summary>
    /// Indexed [road, alternative]. Each entry holds the spline vertices that fillPath builds.
    /// </summary>
    public PATH_POINTS[,] PathMap;



    public    int gameGlobalTimeMax;
    public    int StartCash;
    public    int Health;
    public    int Achievement_ID;
    public    int Leaderboards_ID_EASY;
    public    int Leaderboards_ID_HARD;
    public    int Leaderboards_ID_MEDIUM;
    public    string MapName;
    public    int CountPathLevel;

    public    byte[] bytesGrid;
    /// <summary>
    /// Upper bound on any per-type spawn interval computed in InitPathPoints.
    /// </summary>
    private   const int MAX_INTERVAL_UNITS_IN_WAVE = 45;

    /// <summary>
    /// Per-type copies built by InitPathPoints. COEFF is health relative to 100, e.g. Soldier 1,
    /// Jeep 4, Truck 8.
    /// </summary>
    private     float[] UNIT_SPEED;
    private     float[] UNIT_HEALTH;
    private     float[] COEFF;
    /// <summary>
    /// Reference speed. A type moving at MIN_SPEED has a speed ratio of 1, so faster types get
    /// fewer units and longer intervals.
    /// </summary>
    private   const float MIN_SPEED = 1.7f;
    private   const int MAX_NUMBER_UNITS = 18;
    /// <summary>
    /// Upper limit on the comma-separated entries in one wave string.
    /// </summary>
    private   const int MAX_COUNT_UNIT_TYPE_IN_WAVE = MAX_NUMBER_UNITS;
    private   const int BASE_HEALTH = 100;

    /// <summary>
    /// Vertices per span between two control points. A path of n points yields (n - 1) * 25 + 1
    /// vertices.
    /// </summary>
    private int segmentsCount = 25;

    public    float[] DIFFICULTY_UNIT_HEALTH_COEFFICIENT;

    public   int[]  IsTowers;

    //-- Array of roads
    public int[,]         THE_WAVES_PATH;

    //--
    public struct THE_WAVES
    {
        /// <summary>
        /// DIFFICULTY_*, START_* and WAVES are inputs. UnitType, UnitInterval and UnitCount are
        /// written by InitPathPoints as flat lists with -1 after each wave. currentIndex and
        /// gameTimeCounter are reset to 0 there.
        /// </summary>
        public float   DIFFICULTY_COUNT_COEFFICIENT;
        public float   DIFFICULTY_COUNT_COEFFICIENT_POW;
        public float   DIFFICULTY_INTERVAL_COEFFICIENT_POW;
        public int     START_COUNT;
        public int     START_INTERVAL;
        public string[] WAVES;
        public int[]  UnitType;
        public int[]  UnitInterval;
        public int[]  UnitCount;
        public int     currentIndex;
        public int     gameTimeCounter;
    };
    public   THE_WAVES[] arrayWaves;
    public   int       countWaves;

    /// <summary>
    /// Base interval and base unit count per wave of the wave set being processed. They are
    /// reallocated for each entry of arrayWavesIn.
    /// </summary>
    private  float[] TINTERVAL;
    private  float[] TCOUNT;
    // begin indexies at 1.
    // must always start at 1.  1 = first UNIT_ENEMY
    private int[,] UnitType;
    // begin indexies at 0
    private float[,] UnitCount;
    // begin indexies at 0
    private float[,] UnitInterval;

    /// <summary>
    /// Optional per-type multiplier from "type(mult)" in the wave text. A value of 0 means no
    /// multiplier was given.
    /// </summary>
    private float[,] UnitTypeCoeff;

    /// <summary>
    /// Comma-terminated number lists built per wave set, then split back into the int arrays of
    /// THE_WAVES.
    /// </summary>
    private string sUnitType;
    private string sUnitInterval;
    private string sUnitCount;

    public int mountNumberPrefab;

    private DataManager dataManager;


    //--

    public void InitUnitEnemyData()
    {
        // With no object tagged DataManager, an error is logged and the editor is paused, and
        // dataManager stays unset.
        GameObject go = GameObject.FindGameObjectWithTag("DataManager");
        if(go!=null) 
        {
           dataManager = go.GetComponent<DataManager>();
        } else
        {
            Debug.Log("ERROR: Dont create DataManager Object!");
            Debug.Break();
        }

        gEngine = GetComponent<gameEngine>();

        // Fills all 18 entries. Entries that never set isAnimated keep the struct default of
        // false.
        unitEnemyData = new UNIT_ENEMY_DATA[MAX_NUMBER_UNITS];

        // index = 0 
        unitEnemyData[0].HEALTH = 100f;
        unitEnemyData[0].HEALTH_DAMAGE = 1;
        unitEnemyData[0].MONEY = 1;
        unitEnemyData[0].VELOSITY = MIN_SPEED;
        unitEnemyData[0].isAir = false;
        unitEnemyData[0].width = 32f;
        unitEnemyData[0].height = 32f;
        unitEnemyData[0].UnitName = "Soldier";
        unitEnemyData[0].imageName = "Soldier01";
        unitEnemyData[0].isAnimated = true;

        // index = 1
        unitEnemyData[1].HEALTH = 200f;
        unitEnemyData[1].HEALTH_DAMAGE = 1;
        unitEnemyData[1].MONEY = 1;
        unitEnemyData[1].VELOSITY = MIN_SPEED;
        unitEnemyData[1].isAir = false;
        unitEnemyData[1].width = 43f;
        unitEnemyData[1].height = 43f;
        unitEnemyData[1].UnitName = "Soldier Armored";
        unitEnemyData[1].imageName = "Soldier_armored01";
        unitEnemyData[1].isAnimated = true;

        // index = 2
        unitEnemyData[2].HEALTH = 400f;
        unitEnemyData[2].HEALTH_DAMAGE = 1;
        unitEnemyData[2].MONEY = 2;
        unitEnemyData[2].VELOSITY = 3f;
        unitEnemyData[2].isAir = false;
        unitEnemyData[2].width = 36f;
        unitEnemyData[2].height = 63f;
        unitEnemyData[2].UnitName = "Jeep";
        unitEnemyData[2].imageName = "jeep01";

        // index = 3
        unitEnemyData[3].HEALTH = 800f;
        unitEnemyData[3].HEALTH_DAMAGE = 1;
        unitEnemyData[3].MONEY = 2;
        unitEnemyData[3].VELOSITY = MIN_SPEED;
        unitEnemyData[3].isAir = false;
        unitEnemyData[3].width = 40f;
        unitEnemyData[3].height = 96f;
        unitEnemyData[3].UnitName = "Truck";
        unitEnemyData[3].imageName = "truck01";

        // index = 4
        unitEnemyData[4].HEALTH = 1600f;
        unitEnemyData[4].HEALTH_DAMAGE = 1;
        unitEnemyData[4].MONEY = 3;
        unitEnemyData[4].VELOSITY = MIN_SPEED;
        unitEnemyData[4].isAir = false;
        unitEnemyData[4].width = 43f;
        unitEnemyData[4].height = 97f;
        unitEnemyData[4].UnitName = "Bron";
        unitEnemyData[4].imageName = "Bron01";

        // index = 5
        unitEnemyData[5].HEALTH = 3200f;
        unitEnemyData[5].HEALTH_DAMAGE = 1;
        unitEnemyData[5].MONEY = 3;
        unitEnemyData[5].VELOSITY = MIN_SPEED;
        unitEnemyData[5].isAir = false;
        unitEnemyData[5].width = 40f;
        unitEnemyData[5].height = 102f;
        unitEnemyData[5].UnitName = "Tank Light";
        unitEnemyData[5].imageName = "tank_light01";

        // index = 6
        unitEnemyData[6].HEALTH = 6400f;
        unitEnemyData[6].HEALTH_DAMAGE = 1;
        unitEnemyData[6].MONEY = 4;
        unitEnemyData[6].VELOSITY = MIN_SPEED;
        unitEnemyData[6].isAir = false;
        unitEnemyData[6].width = 42f;
        unitEnemyData[6].height = 104f;
        unitEnemyData[6].UnitName = "Tank Medium";
        unitEnemyData[6].imageName = "tank_medium01";
        unitEnemyData[6].isAnimated = true;

        // index = 7
        unitEnemyData[7].HEALTH = 12800f;
        unitEnemyData[7].HEALTH_DAMAGE = 1;
        unitEnemyData[7].MONEY = 4;
        unitEnemyData[7].VELOSITY = MIN_SPEED;
        unitEnemyData[7].isAir = false;
        unitEnemyData[7].width = 44f;
        unitEnemyData[7].height = 88f;
        unitEnemyData[7].UnitName = "Tank Heavy";
        unitEnemyData[7].imageName = "tank_heavy01";
        unitEnemyData[7].isAnimated = true;

        // index = 8
        unitEnemyData[8].HEALTH = 25600f;
        unitEnemyData[8].HEALTH_DAMAGE = 1;
        unitEnemyData[8].MONEY = 5;
        unitEnemyData[8].VELOSITY = MIN_SPEED;
        unitEnemyData[8].isAir = false;
        unitEnemyData[8].width = 70f;
        unitEnemyData[8].height = 76f;
        unitEnemyData[8].UnitName = "Mech";
        unitEnemyData[8].imageName = "meccha0000";
        unitEnemyData[8].isAnimated = true;

        // index = 9
        unitEnemyData[9].HEALTH = 51200f;
        unitEnemyData[9].HEALTH_DAMAGE = 1;
        unitEnemyData[9].MONEY = 5;
        unitEnemyData[9].VELOSITY = MIN_SPEED;
        unitEnemyData[9].isAir = false;
        unitEnemyData[9].width = 90f;
        unitEnemyData[9].height = 82f;
        unitEnemyData[9].UnitName = "Mech Heavy";
        unitEnemyData[9].imageName = "meccha_strong0000";
        unitEnemyData[9].isAnimated = true;

        // index = 10
        unitEnemyData[10].HEALTH = 270f;
        unitEnemyData[10].HEALTH_DAMAGE = 1;
        unitEnemyData[10].MONEY = 2;
        unitEnemyData[10].VELOSITY = 2.5f;
        unitEnemyData[10].isAir = true;
        unitEnemyData[10].width = 45f;
        unitEnemyData[10].height = 65f;
        unitEnemyData[10].UnitName = "Air1";
        unitEnemyData[10].imageName = "air101";
        unitEnemyData[10].isAnimated = true;

        // index = 11
        unitEnemyData[11].HEALTH = 540f;
        unitEnemyData[11].HEALTH_DAMAGE = 1;
        unitEnemyData[11].MONEY = 4;
        unitEnemyData[11].VELOSITY = 3f;
        unitEnemyData[11].isAir = true;
        unitEnemyData[11].width = 85f;
        unitEnemyData[11].height = 116f;
        unitEnemyData[11].UnitName = "Air2";
        unitEnemyData[11].imageName = "air102";

        // index = 12
        unitEnemyData[12].HEALTH = 1080f;
        unitEnemyData[12].HEALTH_DAMAGE = 1;
        unitEnemyData[12].MONEY = 10;
        unitEnemyData[12].VELOSITY = 3.5f;
        unitEnemyData[12].isAir = true;
        unitEnemyData[12].width = 110f;
        unitEnemyData[12].height = 150f;
        unitEnemyData[12].UnitName = "Air3";
        unitEnemyData[12].imageName = "air103";

        // index = 13
        unitEnemyData[13].HEALTH = 2160f;
        unitEnemyData[13].HEALTH_DAMAGE = 1;
        unitEnemyData[13].MONEY = 14;
        unitEnemyData[13].VELOSITY = 2.1f;
        unitEnemyData[13].isAir = true;
        unitEnemyData[13].width = 130f;
        unitEnemyData[13].height = 143f;
        unitEnemyData[13].UnitName = "Air4";
        unitEnemyData[13].imageName = "air104";

        // index = 14
        unitEnemyData[14].HEALTH = 4320f;
        unitEnemyData[14].HEALTH_DAMAGE = 1;
        unitEnemyData[14].MONEY = 20;
        unitEnemyData[14].VELOSITY = 1.8f;
        unitEnemyData[14].isAir = true;
        unitEnemyData[14].width = 320f;
        unitEnemyData[14].height = 148f;
        unitEnemyData[14].UnitName = "Air5";
        unitEnemyData[14].imageName = "air105";

        // index = 15
        unitEnemyData[15].HEALTH = 27669f;
        unitEnemyData[15].HEALTH_DAMAGE = 1;
        unitEnemyData[15].MONEY = 30;
        unitEnemyData[15].VELOSITY = 1.2f;
        unitEnemyData[15].isAir = false;
        unitEnemyData[15].width = 60f;
        unitEnemyData[15].height = 109f;
        unitEnemyData[15].UnitName = "Bron Boss";
        unitEnemyData[15].imageName = "Bron_boss01";

        // index = 16
        unitEnemyData[16].HEALTH = 52249f;
        unitEnemyData[16].HEALTH_DAMAGE = 1;
        unitEnemyData[16].MONEY = 50;
        unitEnemyData[16].VELOSITY = 1.2f;
        unitEnemyData[16].isAir = false;
        unitEnemyData[16].width = 70f;
        unitEnemyData[16].height = 141f;
        unitEnemyData[16].UnitName = "Tank Boss";
        unitEnemyData[16].imageName = "tank_boss01";
        unitEnemyData[16].isAnimated = true;

        // index = 17
        unitEnemyData[17].HEALTH = 257500f;
        unitEnemyData[17].HEALTH_DAMAGE = 1;
        unitEnemyData[17].MONEY = 100;
        unitEnemyData[17].VELOSITY = 1.2f;
        unitEnemyData[17].isAir = false;
        unitEnemyData[17].width = 141f;
        unitEnemyData[17].height = 129f;
        unitEnemyData[17].UnitName = "Mech Boss";
        unitEnemyData[17].imageName = "meccha_boss0000";
        unitEnemyData[17].isAnimated = true;

    }

    /// <summary>
    /// Each lookup overwrites i, so the highest-numbered levelN component present wins. With none
    /// attached, i stays 0, no case runs and no level data is loaded.
    /// </summary>
    public void LoadLevel()
    {
        int i = 0;

        level1 levScript = GetComponent<level1>();
        if(levScript != null)
        {
            i = 1;
        }

        level2 levScript2 = GetComponent<level2>();
        if (levScript2 != null)
        {
            i = 2;
        }

        level3 levScript3 = GetComponent<level3>();
        if (levScript3 != null)
        {
            i = 3;
        }

        level4 levScript4 = GetComponent<level4>();
        if (levScript4 != null)
        {
            i = 4;
        }

        level5 levScript5 = GetComponent<level5>();
        if (levScript5 != null)
        {
            i = 5;
        }

        level6 levScript6 = GetComponent<level6>();
        if (levScript6 != null)
        {
            i = 6;
        }

        level7 levScript7 = GetComponent<level7>();
        if (levScript7 != null)
        {
            i = 7;
        }

        level8 levScript8 = GetComponent<level8>();
        if (levScript8 != null)
        {
            i = 8;
        }

        level9 levScript9 = GetComponent<level9>();
        if (levScript9 != null)
        {
            i = 9;
        }

        level10 levScript10 = GetComponent<level10>();
        if (levScript10 != null)
        {
            i = 10;
        }

        switch (i)
        {
            case 1:
                levScript.InitLevelData(this);
                break;
            case 2:
                levScript2.InitLevelData(this);
                break;
            case 3:
                levScript3.InitLevelData(this);
                break;
            case 4:
                levScript4.InitLevelData(this);
                break;
            case 5:
                levScript5.InitLevelData(this);
                break;
            case 6:
                levScript6.InitLevelData(this);
                break;
            case 7:
                levScript7.InitLevelData(this);
                break;
            case 8:
                levScript8.InitLevelData(this);
                break;
            case 9:
                levScript9.InitLevelData(this);
                break;
            case 10:
                levScript10.InitLevelData(this);
                break;

        }

        // Needs dataManager from InitUnitEnemyData, and an IsTowers array of at least six entries
        // from the level script.
        if (dataManager.isAllOpenLevels)
        {
            this.IsTowers[0] = 3;
            this.IsTowers[1] = 3;
            this.IsTowers[2] = 3;
            this.IsTowers[3] = 3;
            this.IsTowers[4] = 3;
            this.IsTowers[5] = 3;
        }


    }

    /// <summary>
    /// Parses every word except the last, because the lists end with a comma and splitting leaves
    /// an empty final word. Example: "1,2,-1," splits into "1", "2", "-1", "" and fills three ints.
    /// The target must hold words.Length - 1 items.
    /// </summary>
    void IntegersFromString(string[] words, int[] arrIntegers)
    {
        for (int i = 0; i < words.Length-1; i++)
         {
               arrIntegers[i] = int.Parse(words[i]);
         }
    }


    /// <summary>
    /// Each int array is a flat list of x,y pairs, so it needs an even length and at least three
    /// points, since genCatmullRomSplines reads points[2]. Coordinates are doubled and y is flipped
    /// against 1536, e.g. (100, 200) becomes (200, 1136).
    /// </summary>
    public void fillPath(int road, int[] intPointsPath1, int[] intPointsPath2, int[] intPointsPath3, int[] intPointsPath4)
    {
        Vector2[] pathVertices;
        int numberOfSplines;

        for (int i = 0; i < MAX_ALTERNATIVE_PATH; i++)
        {
            switch(i)
            {
                case 0:
                    // Create the points
                    var points1 = new Vector2[intPointsPath1.Length/2];
                    var z1 = 0;
                    for (int p = 0; p < intPointsPath1.Length; p+=2)
                    {
                        points1[z1] = new Vector2(intPointsPath1[p] * 2, 1536 - intPointsPath1[p + 1] * 2);
                        z1++;
                    }
                    // Matches the vertex count genCatmullRomSplines writes: 4 control points give
                    // 3 * 25 + 1 = 76 vertices.
                    numberOfSplines = (points1.Length - 1) * segmentsCount+1;
                    PathMap[road, i].PointsPath = new Vector2[numberOfSplines];
                    pathVertices = PathMap[road,i].PointsPath;
                    genCatmullRomSplines(points1, points1.Length, segmentsCount, pathVertices);
                break;

                case 1:
                    // Create the points
                    var points2 = new Vector2[intPointsPath2.Length / 2];
                    var z2 = 0;
                    for (int p = 0; p < intPointsPath2.Length; p += 2)
                    {
                        points2[z2] = new Vector2(intPointsPath2[p] * 2, 1536 - intPointsPath2[p + 1] * 2);
                        z2++;
                    }
                    numberOfSplines = (points2.Length - 1) * segmentsCount + 1;
                    PathMap[road, i].PointsPath = new Vector2[numberOfSplines];
                    pathVertices = PathMap[road, i].PointsPath;
                    genCatmullRomSplines(points2, points2.Length, segmentsCount, pathVertices);
                    break;

                case 2:
                    // Create the points
                    var points3 = new Vector2[intPointsPath3.Length / 2];
                    var z3 = 0;
                    for (int p = 0; p < intPointsPath3.Length; p += 2)
                    {
                        points3[z3] = new Vector2(intPointsPath3[p]*2, 1536 - intPointsPath3[p + 1]*2);
                        z3++;
                    }
                    numberOfSplines = (points3.Length - 1) * segmentsCount + 1;
                    PathMap[road, i].PointsPath = new Vector2[numberOfSplines];
                    pathVertices = PathMap[road, i].PointsPath;
                    genCatmullRomSplines(points3, points3.Length, segmentsCount, pathVertices);
                    break;

                case 3:
                    // Create the points
                    var points4 = new Vector2[intPointsPath4.Length/2];
                    var z4 = 0;
                    for (int p = 0; p < intPointsPath4.Length; p += 2)
                    {
                        points4[z4] = new Vector2(intPointsPath4[p] * 2, 1536 - intPointsPath4[p + 1] * 2);
                        z4++;
                    }
                    numberOfSplines = (points4.Length - 1)*segmentsCount+1;
                    PathMap[road, i].PointsPath = new Vector2[numberOfSplines];
                    pathVertices = PathMap[road,i].PointsPath;
                    genCatmullRomSplines(points4, points4.Length, segmentsCount, pathVertices);
                    break;
            }
        }
    }

    /// <summary>
    /// Needs unitEnemyData from InitUnitEnemyData. For each wave set it parses the type lists,
    /// builds base counts and intervals from the difficulty curves, splits them among the listed
    /// types by health and speed, and stores the flattened results back into arrayWavesIn[w].
    /// </summary>
    public void InitPathPoints(THE_WAVES[] arrayWavesIn)
    {
        UNIT_SPEED = new float[MAX_NUMBER_UNITS];
        UNIT_HEALTH = new float[MAX_NUMBER_UNITS];
        COEFF = new float[MAX_NUMBER_UNITS];

        for (int i = 0; i < MAX_NUMBER_UNITS; i++)
        {
            UNIT_SPEED[i] = unitEnemyData[i].VELOSITY;
            // Example: Jeep at 400 health gives 4, so each Jeep stands for four base units in the
            // count and interval formulas.
            COEFF[i] = unitEnemyData[i].HEALTH / BASE_HEALTH;
            UNIT_HEALTH[i] = unitEnemyData[i].HEALTH;
        }

        int wavesCount = arrayWavesIn.Length;
        for (int w = 0; w < wavesCount; w++)
        {
            arrayWavesIn[w].currentIndex = 0;
            arrayWavesIn[w].gameTimeCounter = 0;

            int countWave = arrayWavesIn[w].WAVES.Length;
            float startInterval = arrayWavesIn[w].START_INTERVAL;
            float startCount = arrayWavesIn[w].START_COUNT;

            // Scratch arrays are rebuilt for each wave set and sized to its number of waves.
            TINTERVAL = new float[countWave];
            TCOUNT = new float[countWave];
            UnitType = new int[countWave, MAX_COUNT_UNIT_TYPE_IN_WAVE];
            UnitCount = new float[countWave, MAX_COUNT_UNIT_TYPE_IN_WAVE];
            UnitInterval = new float[countWave, MAX_COUNT_UNIT_TYPE_IN_WAVE];
            UnitTypeCoeff = new float[countWave, MAX_COUNT_UNIT_TYPE_IN_WAVE];

            // Wave 0 uses the start values as given. Only waves 1 onward come from the difficulty
            // formulas.
            TINTERVAL[0] = startInterval;
            TCOUNT[0] = startCount;

            for (int i = 0; i < countWave; i++)
            {
                for (int j = 0; j < MAX_COUNT_UNIT_TYPE_IN_WAVE; j++)
                {
                    // Type 0 marks the end of a wave's type list, so real types start at 1.
                    // Interval defaults to 1, not 0.
                    UnitType[i, j] = 0;
                    UnitTypeCoeff[i, j] = 0f;
                    UnitCount[i, j] = 0f;
                    UnitInterval[i, j] = 1f;
                }
            }

            // Parse the unit types of every wave, e.g. "1,2(1.5),3"
            for (int i = 0; i < countWave; i++)
            {
                int typeIndex = 0;
                // Dropping ")" turns "2(1.5)" into "2(1.5", so the text after "(" parses as the
                // per-type multiplier, written with a dot whatever the device's culture.
                string wave = arrayWavesIn[w].WAVES[i].Replace(")", string.Empty);
                string[] words = wave.Split(',');
                foreach (string word in words)
                {
                    // Only a "(" after at least one digit counts as a multiplier. Each wave string
                    // may hold at most 18 entries, the width of these arrays.
                    int bracket = word.IndexOf("(");
                    if (bracket > 0)
                    {
                        UnitType[i, typeIndex] = int.Parse(word.Substring(0, bracket));
                        UnitTypeCoeff[i, typeIndex] = float.Parse(word.Substring(bracket + 1), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        UnitType[i, typeIndex] = int.Parse(word);
                    }
                    typeIndex++;
                }
            }

            float countCoeff = arrayWavesIn[w].DIFFICULTY_COUNT_COEFFICIENT;
            float countPow = arrayWavesIn[w].DIFFICULTY_COUNT_COEFFICIENT_POW;
            float intervalPow = arrayWavesIn[w].DIFFICULTY_INTERVAL_COEFFICIENT_POW;

            for (int i = 1; i < countWave; i++)
            {
                // Floor(x + 0.5) rounds half up. Example with coefficient 2, power 1, start count
                // 10 and i = 3: floor(6 + 6.5) = 12, plus 10 gives 22.
                TCOUNT[i] = Mathf.Floor(countCoeff * Mathf.Pow(i, countPow) + 6f + 0.5f) + startCount;
                // Example with start interval 30, power 1 and i = 3: 3 / 2.1 + 1 ≈ 2.43, and 30 /
                // 2.43 ≈ 12.35. Adding 1.5 and flooring gives 13, so intervals shrink as waves go
                // on.
                TINTERVAL[i] = Mathf.Floor(startInterval / Mathf.Pow(i / 2.1f + 1f, intervalPow) + 1f + 0.5f);
            }

            sUnitType = string.Empty;
            sUnitInterval = string.Empty;
            sUnitCount = string.Empty;

            for (int i = 0; i < countWave; i++)
            {
                // Count of units
                float total = 0f;
                for (int j = 0; j < MAX_COUNT_UNIT_TYPE_IN_WAVE; j++)
                {
                    int type = UnitType[i, j];
                    if (type == 0) break;
                    // The raw count divides the wave's base count by the type's cost. Example:
                    // base 22 gives Soldier 22 and Jeep 5.5, so total = 27.5. The total is taken
                    // before any multiplier is applied.
                    UnitCount[i, j] = TCOUNT[i] / COEFF[type - 1];
                    total += UnitCount[i, j];
                }

                for (int j = 0; j < MAX_COUNT_UNIT_TYPE_IN_WAVE; j++)
                {
                    int type = UnitType[i, j];
                    if (type == 0) break;

                    if (UnitTypeCoeff[i, j] != 0f)
                    {
                        // An explicit multiplier scales the raw count and rounds up. Example:
                        // "3(1.5)" with raw 5.5 gives 8.25, then 9.
                        UnitCount[i, j] = UnitCount[i, j] * UnitTypeCoeff[i, j];
                        UnitCount[i, j] = Mathf.Ceil(UnitCount[i, j]);
                    }
                    else
                    {
                        // Without a multiplier, the raw count is weighted by its share of the
                        // total and divided by the speed ratio. Example: Soldier 22 * (22 / 27.5)
                        // / 1 = 17.6 → 18. Jeep 5.5 * 0.2 / (3 / 1.7) ≈ 0.62 → 1.
                        UnitCount[i, j] = UnitCount[i, j] * (UnitCount[i, j] / total) / (UNIT_SPEED[type - 1] / MIN_SPEED);
                        UnitCount[i, j] = Mathf.Floor(UnitCount[i, j] + 0.5f);
                    }

                    // Every listed type spawns at least one unit.
                    if (UnitCount[i, j] == 0f)
                    {
                        UnitCount[i, j] = 1f;
                    }
                    sUnitCount += (int)UnitCount[i, j] + ",";
                }

                // Interval between units
                float typesCount = 0f;
                for (int j = 0; j < MAX_COUNT_UNIT_TYPE_IN_WAVE; j++)
                {
                    int type = UnitType[i, j];
                    if (type == 0) break;
                    // Example with base interval 13 and two types: Soldier 13 * 1 / 2 * 1 = 6.5 →
                    // 7. Jeep 13 * 4 / 2 * (3 / 1.7) ≈ 45.9 → 46, which the cap below cuts to 45.
                    UnitInterval[i, j] = TINTERVAL[i] * COEFF[type - 1];
                    typesCount++;
                }

                for (int j = 0; j < MAX_COUNT_UNIT_TYPE_IN_WAVE; j++)
                {
                    int type = UnitType[i, j];
                    if (type == 0) break;

                    UnitInterval[i, j] = UnitInterval[i, j] / typesCount * (UNIT_SPEED[type - 1] / MIN_SPEED);
                    UnitInterval[i, j] = Mathf.Floor(UnitInterval[i, j] + 0.5f);

                    // A zero interval, or a first type with a single unit, is forced to 1.
                    if (UnitInterval[i, j] == 0f || (j == 0 && UnitCount[i, j] == 1f))
                    {
                        UnitInterval[i, j] = 1f;
                    }
                    if (UnitInterval[i, j] > MAX_INTERVAL_UNITS_IN_WAVE)
                    {
                        UnitInterval[i, j] = MAX_INTERVAL_UNITS_IN_WAVE;
                    }
                    sUnitInterval += (int)UnitInterval[i, j] + ",";
                }

                for (int j = 0; j < MAX_COUNT_UNIT_TYPE_IN_WAVE; j++)
                {
                    int type = UnitType[i, j];
                    if (type == 0) break;
                    sUnitType += type + ",";
                }

                // -1 closes each wave in all three lists, so two waves might flatten to
                // "1,3,-1,2,-1,", keeping types, intervals and counts aligned entry by entry.
                sUnitType += "-1,";
                sUnitInterval += "-1,";
                sUnitCount += "-1,";
            }

            string[] typeWords = sUnitType.Split(',');
            string[] intervalWords = sUnitInterval.Split(',');
            string[] countWords = sUnitCount.Split(',');

            // Length - 1 drops the empty word left by the trailing comma, matching what
            // IntegersFromString fills.
            arrayWavesIn[w].UnitType = new int[typeWords.Length - 1];
            arrayWavesIn[w].UnitInterval = new int[intervalWords.Length - 1];
            arrayWavesIn[w].UnitCount = new int[countWords.Length - 1];

            IntegersFromString(typeWords, arrayWavesIn[w].UnitType);
            IntegersFromString(intervalWords, arrayWavesIn[w].UnitInterval);
            IntegersFromString(countWords, arrayWavesIn[w].UnitCount);
        }
    }

    /// <summary>
    /// Builds a uniform Catmull-Rom curve through all control points into vertices, which must hold
    /// (num - 1) * segments + 1 entries. At t = 0 the weights are 0, 1, 0, 0, so each span starts
    /// exactly on its control point and only steps 1 to segments - 1 are interpolated. The first
    /// span reuses points[0] as its missing previous point by adding its first two weights. The
    /// last span reuses the final point as its missing next point by adding its last two weights.
    /// The final control point is appended after the loops.
    /// </summary>
    void genCatmullRomSplines(Vector2[] points, int num, int segments, Vector2[] vertices)
    {
        int index = 0;

        // Precompute the basis coefficients for every segment step
        float[][] coeffs = new float[segments][];
        float t = 0f;
        float step = 1f / segments;
        for (int i = 0; i < segments; i++)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            coeffs[i] = new float[4];
            coeffs[i][0] = 0.5f * (-t3 + 2f * t2 - t);
            coeffs[i][1] = 0.5f * (3f * t3 - 5f * t2 + 2f);
            coeffs[i][2] = 0.5f * (-3f * t3 + 4f * t2 + t);
            coeffs[i][3] = 0.5f * (t3 - t2);
            t += step;
        }

        // First segment
        vertices[index] = new Vector2(points[0].x, points[0].y);
        index++;
        // Uses points[0] through points[2], so at least three control points are required.
        for (int s = 1; s < segments; s++)
        {
            float x = (coeffs[s][0] + coeffs[s][1]) * points[0].x + coeffs[s][2] * points[1].x + coeffs[s][3] * points[2].x;
            float y = (coeffs[s][0] + coeffs[s][1]) * points[0].y + coeffs[s][2] * points[1].y + coeffs[s][3] * points[2].y;
            vertices[index] = new Vector2(x, y);
            index++;
        }

        // Middle segments
        for (int p = 1; p < num - 2; p++)
        {
            vertices[index] = new Vector2(points[p].x, points[p].y);
            index++;
            for (int s = 1; s < segments; s++)
            {
                float x = coeffs[s][0] * points[p - 1].x + coeffs[s][1] * points[p].x + coeffs[s][2] * points[p + 1].x + coeffs[s][3] * points[p + 2].x;
                float y = coeffs[s][0] * points[p - 1].y + coeffs[s][1] * points[p].y + coeffs[s][2] * points[p + 1].y + coeffs[s][3] * points[p + 2].y;
                vertices[index] = new Vector2(x, y);
                index++;
            }
        }

        // Last segment
        int last = num - 2;
        vertices[index] = new Vector2(points[last].x, points[last].y);
        index++;
        for (int s = 1; s < segments; s++)
        {
            float x = coeffs[s][0] * points[last - 1].x + coeffs[s][1] * points[last].x + (coeffs[s][2] + coeffs[s][3]) * points[last + 1].x;
            float y = coeffs[s][0] * points[last - 1].y + coeffs[s][1] * points[last].y + (coeffs[s][2] + coeffs[s][3]) * points[last + 1].y;
            vertices[index] = new Vector2(x, y);
            index++;
        }

        // Closes the curve on the last control point, filling the final slot that the vertex count
        // reserves.
        vertices[index] = new Vector2(points[num - 1].x, points[num - 1].y);
    }

}
