using UnityEngine;

/// <summary>
/// Runs a game scene: starts the level from LevelData, spawns the waves along the lanes, shows
/// health, money and the wave on the HUD, and ends the level won or lost.
/// </summary>
public class gameEngine : MonoBehaviour
{
	private const	float	  EPSILON 				 = 0.0001f;
	private const	float	  M_PI					 = 3.14159265f;
	private const	float	  M_PI_2				 = 1.57079633f;
	
	private const	float	  DifficultyEasy		 = 0.6f;
	private const	float	  DifficultyHard		 = 1f;
	
	public	bool			  isOptions				 = false;
	public	bool			  isEndLevel			 = false;
	public	bool			  isInitEngine			 = false;
	public	bool			  isPause				 = false;
	public	Tower			  selectedTower			 = null;
	
	// The lanes are in 2048 x 1536 points over the 64 x 48 map.
	public	float			  scalePoints			 = 32f;
	public	float			  FPS					 = 60f;
	public	float			  gameSpeedFloat		 = 1f;
	public	Explosion		  explosion;
	
	public	GameObject		  DataManagerPrefab;
	public	GameObject		  unitEnemyPrefab;
	public	RightPanel		  rightPanel;
	public	SettingPanel	  settingPanel;
	
	public	int				  Health;
	public	int				  Money;
	public	int				  currentWave			 = -1;
	// Fixed steps since the level started.
	public	int				  gameTimeCounter		 = 0;
	
	private	LevelData		  levelData;
	private	DataManager		  dataManager;
	private	tk2dTextMesh	  Label_Health;
	private	tk2dTextMesh	  Label_Money;
	private	tk2dTextMesh	  Label_Wave;
	private	tk2dTextMesh	  Label_Info;
	
	// Per route: groups started and not yet spawned, units spawned of the current type, lane used.
	private	int[]			  groupsToSpawn;
	private	int[]			  unitsSpawned;
	private	int[]			  laneCounter;
	private	int				  unitNumberCounter		 = 0;
	private	float			  lastRealtime;
	
	void Start ()
	{
		GameObject dmgo = GameObject.FindGameObjectWithTag("DataManager");
		if (dmgo == null)
		{
			dmgo = Instantiate(DataManagerPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		}
		dataManager = dmgo.GetComponent<DataManager>();
		dataManager.CheckSound();
		
		Time.timeScale	= 1f;
		gameSpeedFloat	= 1f;
		explosion		= GetComponent<Explosion>();
		levelData		= GetComponent<LevelData>();
		levelData.InitUnitEnemyData();
		levelData.LoadLevel();
		
		Health			= levelData.Health;
		Money			= levelData.StartCash;
		groupsToSpawn	= new int[levelData.CountPathLevel];
		unitsSpawned	= new int[levelData.CountPathLevel];
		laneCounter		= new int[levelData.CountPathLevel];
		
		Label_Health	= GameObject.Find("Label_Health").GetComponent<tk2dTextMesh>();
		Label_Money		= GameObject.Find("Label_Money").GetComponent<tk2dTextMesh>();
		Label_Wave		= GameObject.Find("Label_Wave").GetComponent<tk2dTextMesh>();
		Label_Info		= GameObject.Find("Label_Info").GetComponent<tk2dTextMesh>();
		
		settingPanel.Hide();
		rightPanelHide();
		lastRealtime	= Time.realtimeSinceStartup;
		isInitEngine	= true;
		UpdateLabels();
	}
	
	void FixedUpdate ()
	{
		if (!isInitEngine || isPause || isEndLevel) return;
		
		// Wave k starts at step k * gameGlobalTimeMax / countWaves on the routes marked for it.
		int nextWave = currentWave + 1;
		if (nextWave < levelData.countWaves && gameTimeCounter >= (long)nextWave * levelData.gameGlobalTimeMax / levelData.countWaves)
		{
			currentWave = nextWave;
			for (int r = 0; r < levelData.CountPathLevel; r++)
			{
				if (levelData.THE_WAVES_PATH[currentWave, r] == 1) groupsToSpawn[r]++;
			}
		}
		
		for (int r = 0; r < levelData.CountPathLevel; r++)
		{
			if (groupsToSpawn[r] > 0) spawnStep(r);
		}
		gameTimeCounter++;
		
		checkEndLevel();
	}
	
	/// <summary>
	/// One step of route r's current group: UnitCount units of each type, one every UnitInterval
	/// steps, up to the -1 that closes the group.
	/// </summary>
	void spawnStep(int r)
	{
		LevelData.THE_WAVES[] waves = levelData.arrayWaves;
		if (waves[r].currentIndex >= waves[r].UnitType.Length)
		{
			groupsToSpawn[r] = 0;
			return;
		}
		
		int index = waves[r].currentIndex;
		waves[r].gameTimeCounter++;
		if (waves[r].gameTimeCounter < waves[r].UnitInterval[index]) return;
		waves[r].gameTimeCounter = 0;
		
		createUnitEnemy(waves[r].UnitType[index], r);
		unitsSpawned[r]++;
		if (unitsSpawned[r] < waves[r].UnitCount[index]) return;
		
		unitsSpawned[r] = 0;
		waves[r].currentIndex++;
		if (waves[r].UnitType[waves[r].currentIndex] == -1)
		{
			waves[r].currentIndex++;
			groupsToSpawn[r]--;
		}
	}
	
	void createUnitEnemy(int type, int route)
	{
		int lane = laneCounter[route] % levelData.mountNumberPrefab;
		laneCounter[route]++;
		
		GameObject unitObject = Instantiate(unitEnemyPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		UnitEnemy unit = unitObject.GetComponent<UnitEnemy>();
		float healthCoefficient = levelData.DIFFICULTY_UNIT_HEALTH_COEFFICIENT[type - 1] * dataManager.levelDifficultyValue;
		unitNumberCounter++;
		unit.InitUnitEnemy(this, type, levelData.unitEnemyData[type - 1], healthCoefficient,
						   levelData.PathMap[route, lane].PointsPath, unitNumberCounter);
	}
	
	/// <summary>
	/// Lost when health is gone; won when the last wave has spawned and no enemy is left.
	/// </summary>
	void checkEndLevel()
	{
		if (Health <= 0)
		{
			Health		= 0;
			isEndLevel	= true;
			return;
		}
		
		if (currentWave < levelData.countWaves - 1) return;
		for (int r = 0; r < levelData.CountPathLevel; r++)
		{
			if (groupsToSpawn[r] > 0) return;
		}
		if (GameObject.FindGameObjectsWithTag("UnitEnemy").Length > 0) return;
		
		isEndLevel = true;
		saveResults();
	}
	
	/// <summary>
	/// The score is the money left. It is kept with the health when it beats the old score, the
	/// next level opens, and the score and achievement go to OpenFeint.
	/// </summary>
	void saveResults()
	{
		int level = dataManager.currentlevel - 1;
		if (Money > dataManager.levelScore[level])
		{
			dataManager.levelScore[level]	= Money;
			dataManager.levelHealth[level]	= Health;
		}
		if (level + 1 < dataManager.levelState.Length)
		{
			dataManager.levelState[level + 1] = 1;
		}
		dataManager.SaveGameData();
		
		int leaderboard = levelData.Leaderboards_ID_MEDIUM;
		if (dataManager.levelDifficultyValue == DifficultyEasy) leaderboard = levelData.Leaderboards_ID_EASY;
		if (dataManager.levelDifficultyValue == DifficultyHard) leaderboard = levelData.Leaderboards_ID_HARD;
		OpenFeintController.ReportScore(Money, leaderboard.ToString());
		OpenFeintController.UnlockAchievement(levelData.Achievement_ID);
	}
	
	void Update ()
	{
		float now	 = Time.realtimeSinceStartup;
		if (now > lastRealtime) FPS = 1f / (now - lastRealtime);
		lastRealtime = now;
		
		if (isInitEngine) UpdateLabels();
	}
	
	void UpdateLabels()
	{
		Label_Health.text	= Health.ToString();
		Label_Money.text	= Money.ToString();
		Label_Wave.text		= (currentWave + 1).ToString() + "/" + levelData.countWaves.ToString();
		Label_Info.text		= levelData.MapName;
		Label_Health.Commit();
		Label_Money.Commit();
		Label_Wave.Commit();
		Label_Info.Commit();
	}
	
	public void subHealth(int damage)
	{
		Health -= damage;
	}
	
	public void addMoney(int money)
	{
		Money += money;
	}
	
	public void rightPanelHide()
	{
		rightPanel.Hide();
	}
	
	void ButtonClick_Pause()
	{
		isPause			= !isPause;
		Time.timeScale	= isPause ? 0f : gameSpeedFloat;
	}
	
	void ButtonClick_Speed()
	{
		gameSpeedFloat	= gameSpeedFloat == 1f ? 2f : 1f;
		if (!isPause) Time.timeScale = gameSpeedFloat;
	}
	
	void ButtonClick_Options()
	{
		isOptions = true;
		settingPanel.Show();
	}
	
	void ButtonClick_ResumeGame()
	{
		isOptions = false;
		settingPanel.Hide();
	}
	
	void ButtonClick_RestartLevel()
	{
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	void ButtonClick_ExitGame()
	{
		Time.timeScale = 1f;
		Application.LoadLevel("LevelScene");
	}
	
	//-------------------------------------------------------------------------
	//GetAngel() - получить угол
	//-------------------------------------------------------------------------
	public float absf(float a)
	{
		if (a < 0)
			return -a;
		else
			return a;
	}
	
	/// <summary>
	/// Returns the angle of the reversed vector, shifted back by a quarter turn, in radians within
	/// (-PI, PI). For example, (1, 0) becomes (-1, 0), which gives PI, so the result is PI/2 and
	/// the sprite rotation is 90 + 180 = 270 degrees.
	/// </summary>
	public float GetAngel(float ax, float ay)
	{
		float angel;
		
		ax = -ax;
		ay = -ay;
		
		// Near-vertical vectors skip the division so ay/ax cannot blow up.
		if (absf(ax) > EPSILON)
		{
			angel = ay / ax;
			angel = Mathf.Atan(angel);
			
			if (ax < 0)
				angel = angel + M_PI;
		}
		else
		{
			if (ay > 0)
				angel = M_PI_2;
			else
				angel = -M_PI_2;
		}
		
		angel = angel - M_PI_2;
		
		return angel;
	}
}
