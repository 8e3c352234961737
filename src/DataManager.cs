/*
 * Keeps the player's settings and per-level progress in one GAMEDATA object, stored with
 * BinaryFormatter in UserData.bin, which sits under persistentDataPath outside the editor. Awake
 * loads that file or, when it is missing or unreadable, writes a default record; the object then
 * survives scene loads. Other code reads and changes DataManager's public fields, and SaveGameData
 * copies the scalar ones into gameData and writes the file. The three level arrays are shared with
 * gameData rather than copied.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[Serializable()]
public class GAMEDATA {
	public bool isAllOpenLevels;
	public float levelDifficultyValue;
	public bool isMusic;
	public bool isSound;
	public bool isHD;
	
	public int currentlevel;
	
	public int[] levelState;
	public int[] levelScore;
	public int[] levelHealth;
}

/// <summary>
/// Limits deserialization to GAMEDATA: any other type name raises SerializationException, which
/// LoadGameData turns into a false result.
/// </summary>
sealed class GameDataBinder : SerializationBinder {
	public override Type BindToType(string assemblyName, string typeName) {
		if (typeName == typeof(GAMEDATA).FullName) {
			return typeof(GAMEDATA);
		}
		throw new SerializationException("Unexpected type in save data: " + typeName);
	}
}

public class DataManager : MonoBehaviour {
	/// <summary>
	/// Length of each level array in a newly created record; a loaded record keeps whatever lengths
	/// were saved.
	/// </summary>
	private const int MAX_COUNT_LEVELS_IN_GAME = 20;
	
	private const float DifficultyEasy = 0.6f;
	private const float DifficultyMedium = 0.8f;
	private const float DifficultyHard = 1f;
	
	/// <summary>
	/// In the editor this relative path is used as it stands; elsewhere Awake prefixes
	/// persistentDataPath once.
	/// </summary>
	private string PathFileData = "/UserData.bin";
	private string OldPathFileData; //oldPath for version 1.1
	
	public bool isAllOpenLevels;
	public float levelDifficultyValue;
	public bool  isMusic;
	public bool  isSound;
	public bool isHD;
	
	public int currentlevel;
	
	public int[] levelState;
	public int[] levelScore;
	public int[] levelHealth;
	
	public GAMEDATA gameData;
	
	void Awake() {
		if (!Application.isEditor) {
			PathFileData = Application.persistentDataPath + PathFileData;
		}
		// A file that cannot be read (empty, cut short or of another type) is written anew with the defaults.
		if (!File.Exists(PathFileData) || !LoadGameData()) {
			//create file
			// An empty file is created first because SaveGameData opens with FileMode.Open, which
			// requires the file to exist.
			FileStream fs = new FileStream(PathFileData, FileMode.Create);
			if (fs != null) {
				fs.Close();
			}
			
			gameData = new GAMEDATA();
			gameData.currentlevel = 1;
			gameData.isHD = true;
			gameData.isMusic = true;
			gameData.isSound = true;
			gameData.levelDifficultyValue = DataManager.DifficultyMedium;
			gameData.isAllOpenLevels = false;
			
			gameData.levelState = new int[MAX_COUNT_LEVELS_IN_GAME];
			gameData.levelScore = new int[MAX_COUNT_LEVELS_IN_GAME];
			gameData.levelHealth = new int[MAX_COUNT_LEVELS_IN_GAME];
			for (int i=0; i<MAX_COUNT_LEVELS_IN_GAME; i++) {
				gameData.levelState[i] = 0;
				gameData.levelScore[i] = 0;
				gameData.levelHealth[i] = 0;
			}
			// A new record starts with index 0 set to 1, plus indexes 1 and 2 unless
			// MenuScene.IS_DEMO_APP is set.
			gameData.levelState[0] = 1;
			
			if (!MenuScene.IS_DEMO_APP) {
				gameData.levelState[1] = 1;
				gameData.levelState[2] = 1;
			}
			
			//for update version 1.1
			if (OldPathFileData != null && File.Exists(OldPathFileData)) {
				File.Delete(OldPathFileData);
				//assume this user not reach max level, so make all level open
				for (int i = 0; i < MAX_COUNT_LEVELS_IN_GAME; i++) {
					gameData.levelState[i] = 1;
				}
			}

			
			isAllOpenLevels = gameData.isAllOpenLevels;
			isMusic = gameData.isMusic;
			isSound = gameData.isSound;
			levelDifficultyValue = gameData.levelDifficultyValue;
			isAllOpenLevels = gameData.isAllOpenLevels;
			// These assignments share the arrays with gameData, so later changes to their elements
			// are saved by SaveGameData, which copies only the scalar fields; replacing an array
			// reference would not be saved.
			levelState = gameData.levelState;
			levelScore = gameData.levelScore;
			levelHealth = gameData.levelHealth;
			currentlevel = gameData.currentlevel;
			isHD = gameData.isHD;
			
			//save new
			SaveGameData();
		}
		// 0.04 seconds gives 25 physics steps per second.
		Time.fixedDeltaTime = 0.04f;
		if(gameData == null){
			isAllOpenLevels = false;
			isMusic = true;
			isSound = true;
			levelDifficultyValue = DataManager.DifficultyMedium;
		}
		// Keeps this object and its loaded data alive across scene changes.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Copies the scalar fields into gameData and writes the file opened in place. It needs
	/// gameData to be set and the file to exist, and Awake arranges both; any exception from
	/// writing propagates after the file is closed.
	/// </summary>
	public bool SaveGameData(){
		gameData.isAllOpenLevels = isAllOpenLevels;
		gameData.isMusic = isMusic;
		gameData.isSound = isSound;
		gameData.levelDifficultyValue = levelDifficultyValue;
		gameData.isAllOpenLevels = isAllOpenLevels;
		gameData.currentlevel = currentlevel;
		gameData.isHD = isHD;
		
		FileStream file = new FileStream(PathFileData, FileMode.Open);
		if(file != null){
			BinaryFormatter bf = new BinaryFormatter();
			try{
				bf.Serialize(file, gameData);
			}
			catch (SerializationException) {
				throw;
			}
			finally{
				file.Close();
			}
		}
		return true;
	}
	
	private bool LoadGameData(){
		// Reached only after Awake has checked that the file exists, since FileMode.Open fails on
		// a missing file.
		FileStream file = new FileStream(PathFileData, FileMode.Open);
		if(file != null){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new GameDataBinder();
			try {
				gameData = (GAMEDATA)bf.Deserialize(file);
			}
			catch (SerializationException) 
			{
				return false;
			}
			finally
			{
				file.Close();
			}
		}
		// On success the loaded values replace the public fields, with the level arrays shared
		// rather than copied.
		if(gameData!=null){
			isAllOpenLevels = gameData.isAllOpenLevels;
			isMusic = gameData.isMusic;
			isSound = gameData.isSound;
			levelDifficultyValue = gameData.levelDifficultyValue;
			isAllOpenLevels = gameData.isAllOpenLevels;
			levelState = gameData.levelState;
			levelScore = gameData.levelScore;
			levelHealth = gameData.levelHealth;
			currentlevel = gameData.currentlevel;
			isHD = gameData.isHD;
		}
		return true;
	}
	
	/**
	 * Отключаем или включаем звук
	 */
	public void CheckSound() {
		// The listener on the camera tagged MainCamera is turned off when either sound or music is
		// off, and on only when both are on.
		AudioListener al = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>();
		if (al != null) {
			if (!isSound || !isMusic) {
				al.enabled = false;
			}
			else {
				al.enabled = true;
			}
		}
	}
}
