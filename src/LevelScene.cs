/*
 * Drives a level-select screen with a horizontal strip of ten level icons. The player drags the
 * strip with the mouse or one finger; it then glides, slows and snaps so that one icon is centred,
 * and that icon's index becomes DataManager.currentlevel. Start finds or creates the shared
 * DataManager, locks or labels each icon from levelState, levelScore and levelHealth, restores the
 * difficulty highlight and places the strip on the stored level, with icons 18 units apart. Update
 * keeps the drag-and-snap state in newPos, isMoved, isClickIcon and startLevelList. The button
 * handlers set the difficulty, start the chosen level through LoadScene, or open the leaderboard
 * for the current level and difficulty.
 */
using UnityEngine;
using System;


public class LevelScene : MonoBehaviour {

	/// <summary>
	/// These values are stored in DataManager.levelDifficultyValue and later compared with ==. The
	/// comparison matches because every write in this class uses these same constants.
	/// </summary>
	private const float DifficultyEasy = 0.6f;
	private const float DifficultyMedium = 0.8f;
	private const float DifficultyHard = 1f;


	/// <summary>
	/// Start overwrites both speeds with 0.065 per touch pixel and 0.8 per mouse axis unit, so
	/// values set in the inspector are replaced.
	/// </summary>
	public float speedTouche;
	public float speedMouse;
	public GameObject DataManagerPrefab;
	private DataManager dataManager;
	private Transform myTransform;
	/// <summary>
	/// Horizontal step for this frame. While a drag is held it is rebuilt from zero each frame;
	/// after release it holds the glide speed that Update slows down and snaps.
	/// </summary>
	public Vector3 newPos;
	public GameObject[] arrIconObject;
	public Vector3[] truePosList;
	/// <summary>
	/// Amount taken off the glide speed's magnitude each frame after release, as long as the speed
	/// stays above Velosity.
	/// </summary>
	public float Acceleration = 0.0001f;
	/// <summary>
	/// Index of the icon nearest the centre. It is set to -1 while a drag is held.
	/// </summary>
	public int iObject = -1;
	/// <summary>
	/// Start sets this to 0.5. It is both the minimum glide speed after release and the half-width
	/// of the snap window around an icon's slot.
	/// </summary>
	private float Velosity;
	/// <summary>
	/// Set on every held frame and cleared only when the strip snaps onto a slot. The glide after
	/// release runs only while it is true.
	/// </summary>
	private bool isMoved ;
	private tk2dSprite buttonSpriteEasy;
	private tk2dSprite buttonSpriteMedium;
	private tk2dSprite buttonSpriteHard;
	public AudioClip SOUND_BUTTON;
	private Vector2 toucheBegin;
	private tk2dSprite bg;
	private tk2dSprite[] levelsIconSprite;
	private tk2dTextMesh[] levelsIconLabel;
	private GameObject[] levelsAward;
	/// <summary>
	/// Becomes true once a press hits an icon's collider and stays true until release. Until then,
	/// every held frame raycasts again and re-records startLevelList.
	/// </summary>
	private bool isClickIcon = false;
	/// <summary>
	/// Strip position at the moment the drag latched onto an icon. After release, the current
	/// position's offset from it picks the glide direction.
	/// </summary>
	private Vector3 startLevelList;

    /// <summary>
    /// One leaderboard id per level, indexed by currentlevel - 1 in ButtonClick_HighScore. Each
    /// array needs ten entries to cover all ten icons.
    /// </summary>
    private int[] LeaderBoard_EASY = new int[] { 1003306, 1003336, 1003386, 1003416, 1003446, 1003476, 1003506, 1003576, 1003606, 1003646 };
    private int[] LeaderBoard_HARD  = new int[] { 1003326, 1003376, 1003406, 1003436, 1003466, 1003496, 1003566, 1003596, 1003636, 1003666 };
    private int[] LeaderBoard_MEDIUM = new int[] { 1003316, 1003356, 1003396, 1003426, 1003456, 1003486, 1003546, 1003586, 1003616, 1003656 }; 


	/// <summary>
	/// Requests 60 fps and turns off screen sleep and dimming.
	/// </summary>
	void Awake () {
		myTransform = this.transform;
		
		isMoved = false;
		
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        iPhoneSettings.screenCanDarken = false;
	}
	
	// Use this for initialization
	void Start () {


		myTransform = this.transform;
		
		speedTouche = 0.065f;
		speedMouse  = 0.8f;

		// Reuses the DataManager tagged in the scene, or instantiates the prefab if there is none.
		// If neither gives an object, the error is logged and Debug.Break pauses the editor.
		GameObject dmgo = GameObject.FindGameObjectWithTag("DataManager");
		if(dmgo == null) {
			dmgo = Instantiate(DataManagerPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		}
		
		if (dmgo != null) {
			dataManager = dmgo.GetComponent<DataManager>();
		} else {
			Debug.Log("ERROR: Dont create DataManager Object!");
			Debug.Break();
		}

        dataManager.CheckSound();

		Velosity = 0.5f;
		
		GameObject go;
		
		go = GameObject.Find("Easy_Button");
		buttonSpriteEasy = go.GetComponent<tk2dSprite>();

		go = GameObject.Find("Medium_Button");
		buttonSpriteMedium = go.GetComponent<tk2dSprite>();
		
		go = GameObject.Find("Hard_Button");
		buttonSpriteHard = go.GetComponent<tk2dSprite>();
		
		
		
		// These four arrays match by index: slot i of each belongs to level i + 1, and each must
		// hold ten scene objects for the loop below.
		levelsAward = new GameObject[]{ GameObject.Find("SpriteAward01"), GameObject.Find("SpriteAward02"), GameObject.Find("SpriteAward03"),
										GameObject.Find("SpriteAward04"), GameObject.Find("SpriteAward05"), GameObject.Find("SpriteAward06"),
										GameObject.Find("SpriteAward07"), GameObject.Find("SpriteAward08"), GameObject.Find("SpriteAward09"),
										GameObject.Find("SpriteAward10")  }; 
		
		
		arrIconObject = new GameObject[]{GameObject.Find("Level01_Button"), GameObject.Find("Level02_Button"), GameObject.Find("Level03_Button"),
										GameObject.Find("Level04_Button"), GameObject.Find("Level05_Button"), GameObject.Find("Level06_Button"),
										GameObject.Find("Level07_Button"), GameObject.Find("Level08_Button"), GameObject.Find("Level09_Button"),
										GameObject.Find("Level10_Button")  };
		
		levelsIconSprite = new tk2dSprite[]{GameObject.Find("SpriteIcon01").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon02").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon03").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon04").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon05").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon06").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon07").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon08").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon09").GetComponent("tk2dSprite") as tk2dSprite, 
										GameObject.Find("SpriteIcon10").GetComponent("tk2dSprite") as tk2dSprite 								
									};
		
		levelsIconLabel = new tk2dTextMesh[]{GameObject.Find("labelHighScore01").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore02").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore03").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore04").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore05").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore06").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore07").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore08").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore09").GetComponent("tk2dTextMesh") as tk2dTextMesh, 
										GameObject.Find("labelHighScore10").GetComponent("tk2dTextMesh") as tk2dTextMesh
									};
		
		// The first level is marked unlocked before the icons are drawn, whatever the saved state
		// holds.
		dataManager.levelState[0] = 1;
		
		// A level with levelState 0 shows a lock and CLOSE. An unlocked level with a nonzero score
		// shows that score and puts its levelHealth on the award text. An unlocked level with no
		// score shows OPEN. Locked and unscored levels move their award object to local (0,0,1).
		for( int i = 0; i < levelsIconSprite.Length; i++) {
			if(dataManager.levelState[i] == 0) {
				levelsIconSprite[i].spriteId = levelsIconSprite[i].GetSpriteIdByName("lock_icon");
				levelsIconLabel[i].text = "CLOSE";
				GameObject award = levelsAward[i];
				award.transform.localPosition = new Vector3(0,0,1);
			} else {
				levelsIconSprite[i].spriteId = levelsIconSprite[i].GetSpriteIdByName("map_border");
				if(dataManager.levelScore[i]!=0){
					levelsIconLabel[i].text = dataManager.levelScore[i].ToString();
				 // The award text is updated only if the award object has a tk2dTextMesh child.
				 tk2dTextMesh score =	levelsAward[i].GetComponentInChildren<tk2dTextMesh>();
					if(score != null){
				     score.text = dataManager.levelHealth[i].ToString();
						score.Commit();
					}
				}
				else{
				levelsIconLabel[i].text = "OPEN";
					GameObject award = levelsAward[i];
				award.transform.localPosition = new Vector3(0,0,1);
				}
				
			}
			// Commit rebuilds the text mesh so the new label appears.
			levelsIconLabel[i].Commit();		
		}
		
		truePosList = new Vector3[10];
		
		//Backgroud init..
		bg = GameObject.Find("BG").GetComponent("tk2dSprite") as tk2dSprite;
		
		float height;
		float width;

		// Scales the background from the orthographic camera's half-height. With orthographicSize
		// 10 and aspect 1.5, width is 15 and the scale becomes (10, 10, 10).
		height = Camera.main.orthographicSize;
		width = height * Camera.main.aspect;
		
		bg.scale = new Vector3( width / 1.5f, height, Camera.main.orthographicSize);
		bg.gameObject.isStatic = true;
		
		
		// Restores the saved difficulty's button highlight by calling the click handlers. A value
		// that matches none of the three constants leaves the button sprites unchanged.
		if(dataManager.levelDifficultyValue == DifficultyEasy) {
			ButtonClick_Easy();
		}
		
		if(dataManager.levelDifficultyValue == DifficultyHard) {
			ButtonClick_Hard();
		}
	
		if(dataManager.levelDifficultyValue == DifficultyMedium) {
			ButtonClick_Medium();
		}
		
			
		startLevelList = new Vector3(0,0,0);
		
		// Centres the stored level's icon. Icons are 18 units apart, so level 3 gives x = -36 and
		// level 10 gives x = -162.
		myTransform.localPosition = new Vector3(-((dataManager.currentlevel-1)*18), 0, myTransform.localPosition.z);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// While the button or a finger is held, the strip follows the pointer. newPos restarts at
		// zero each frame, so a frame with no movement produces no step.
		if(Input.GetMouseButton(0)) {
			
			newPos = new Vector3(0,0,0);
			isMoved = true;
			iObject = -1;
			
			// Until an icon is hit, each held frame raycasts against every icon's BoxCollider and
			// stops at the first hit. A press that hits no icon returns below, so the strip does
			// not move.
			if(!isClickIcon) {
				for (int i = 0; i < arrIconObject.Length; i++) {
					BoxCollider boc = arrIconObject[i].GetComponent<BoxCollider>();
						
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;
						
					isClickIcon = boc.Raycast (ray, out hit, 100000000f);
					
					if(isClickIcon) break;
				}
				startLevelList = myTransform.localPosition;
			}
			
			
			if(!isClickIcon) return;
			
			// With one touch, the first Moved frame measures from the Began position. toucheBegin
			// is then zeroed, so later Moved frames use deltaPosition; a Began position with x or
			// y equal to zero also falls back to deltaPosition. Without a single touch, the mouse
			// axes drive the step.
			if(Input.touchCount == 1) {
				
				if(Input.touchCount > 0) {
					if(Input.GetTouch(0).phase == TouchPhase.Began) {
						toucheBegin = Input.GetTouch(0).position;
					}
				}
				if(Input.touchCount > 0) {			
					if(Input.GetTouch(0).phase == TouchPhase.Moved) {
						
						Vector2 newPositionT = Input.GetTouch(0).deltaPosition;
						
						if((toucheBegin.x != 0) && (toucheBegin.y != 0)) {
							
							newPositionT = Input.GetTouch(0).position - toucheBegin;
						}
						newPos = new Vector3(newPositionT.x , newPositionT.y, 0) * speedTouche;
						toucheBegin = new Vector2(0,0);
						
					}
				}
			
			} else {
			
				Vector3 newPositionM = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
				newPos = newPositionM * speedMouse;
			}
			
			
			
			
			// Keeps x strictly between -171 and 9, which is half a slot past the slot range of 0
			// to -162. A step that would reach either limit is dropped whole rather than
			// shortened.
			if(myTransform.localPosition.x + newPos.x <= -171 ||  myTransform.localPosition.x + newPos.x >= 9) {
				newPos.x =0;
			}
			
			myTransform.Translate(newPos.x , 0 , 0);
			
		} else {
			
			// Release clears the latch so that the next press raycasts again.
			isClickIcon = false;
			
			
			// On the release frame, or whenever no step is pending, a speed below Velosity is
			// raised to ±Velosity in the direction moved since the drag began. For example, moving
			// from -36 to -40 gives difX = -4 and newPos.x = -0.5.
			if(Input.GetMouseButtonUp(0) || (newPos.x == 0)) {
				float difX = myTransform.localPosition.x - startLevelList.x;
				float newPosX = Mathf.Abs(newPos.x);
				
				if(newPosX < Velosity) {
					
					if(difX < 0)
						newPos.x = -Velosity;
					else 
						newPos.x = Velosity;

				}
			}
				
				
			
			
			// After release, the centred icon becomes currentlevel. A step that would pass either
			// end is replaced by +Velosity. Speeds above Velosity shrink by Acceleration each
			// frame; at or below Velosity, the strip creeps toward slot iObject * 18.
			if(isMoved) {
				
				
				iObject = GetNumberObjectCenterIcon();
				dataManager.currentlevel = iObject + 1;
				
				
				if(myTransform.localPosition.x  + newPos.x <= -171) {
					newPos.x = Velosity;
				}
				
				if(myTransform.localPosition.x  + newPos.x >= 9) {
					newPos.x = Velosity;
				}
				
				if(Mathf.Abs(newPos.x) > Velosity) {
					
					if(newPos.x < 0)
						newPos.x += Acceleration;
					else
						newPos.x -= Acceleration;
					
					myTransform.Translate(newPos.x , 0, 0);
				} else {

						
					// Snap example: iObject 2 gives a target of 36. At x = -35.8, the magnitude
					// 35.8 lies inside (35.5, 36.5), so x is set to exactly -36 and isMoved
					// clears, which ends the glide.
					float endTruePosX = iObject * 18;
					
					float x = Mathf.Abs(myTransform.localPosition.x);
					
					if((x > endTruePosX - Velosity) && (x < endTruePosX + Velosity)) {
						myTransform.localPosition = new Vector3(-endTruePosX, 0, myTransform.localPosition.z);
						
						isMoved = false;
					
					} else if(myTransform.localPosition.x + newPos.x <= -171) {
						myTransform.Translate(-newPos.x , 0 , 0);

						
					}else if(myTransform.localPosition.x + newPos.x > 0) {
						newPos.x = Mathf.Abs(newPos.x);
						myTransform.Translate(-newPos.x , 0 , 0);
					} else {
						
						myTransform.Translate(newPos.x , 0 , 0);
				
					}
					
	
				}
			}
		}
		
	}
	
	/// <summary>
	/// Returns the icon whose world x is closest to the parent's position, comparing magnitudes,
	/// and stores each icon's offset in truePosList. distMin starts at 172, so -1 is returned only
	/// if every offset is 172 or more.
	/// </summary>
	int GetNumberObjectCenterIcon () {
		float distMin = 172;
		int index = -1;
		
		for (int i = 0; i < arrIconObject.Length; i++) {
			Vector3 subtract = arrIconObject[i].transform.position - transform.parent.position;
			truePosList[i] = subtract;
			
			if (Mathf.Abs(distMin) > Mathf.Abs(subtract.x)) {
				
				index = i;		
				distMin = subtract.x;
			}
		}
		
		return index;
		
	}
	
	void ButtonClick_ExitGame() {
		Application.LoadLevel("MenuScene");
	}
	
	
	/// <summary>
	/// Saves through SendMessage to DataManager, stops the main camera's second AudioSource when it
	/// has exactly two, and loads LoadScene. Demo builds send levels above 2 to the link in
	/// MenuScene and quit. Full builds run the genuine-application check only when the internet is
	/// reachable, and open that link and quit if the check fails. A level with levelState 0 does
	/// nothing in either build.
	/// </summary>
	void ButtonClick_PlayGame() {
		
		if(MenuScene.IS_DEMO_APP) {
			if(dataManager.currentlevel>2){
				Application.OpenURL(MenuScene.ITUNES_LINK);
				Application.Quit();
				return;
			}
			
			if(dataManager.levelState[dataManager.currentlevel-1] != 0) {
				
				dataManager.SendMessage("SaveGameData");
				
				AudioSource[] asMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponents<AudioSource>();
				
				if(asMainCamera != null) {
					if(asMainCamera.Length == 2) {
						asMainCamera[1].Stop();
					}
				}
				
				Application.LoadLevel("LoadScene");
				return;
			}
		}
		
		
		if(dataManager.levelState[dataManager.currentlevel-1] != 0) {
			
			if(Application.internetReachability != NetworkReachability.NotReachable) {
				
				
				
				if(iPhoneUtils.isApplicationGenuine) {
					
					dataManager.SendMessage("SaveGameData");
							
					AudioSource[] asMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponents<AudioSource>();
			
					if(asMainCamera != null) {
						if(asMainCamera.Length == 2) {
							asMainCamera[1].Stop();
						}
					}
					
					Application.LoadLevel("LoadScene");
				} else {
					Application.OpenURL(MenuScene.ITUNES_LINK);
					Application.Quit();
				}
				
			} else {
				
				dataManager.SendMessage("SaveGameData");
							
					AudioSource[] asMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponents<AudioSource>();
			
					if(asMainCamera != null) {
						if(asMainCamera.Length == 2) {
							asMainCamera[1].Stop();
						}
					}
					
					Application.LoadLevel("LoadScene");

			}
		}
	}
	
	
	/// <summary>
	/// Each difficulty handler stores its value in DataManager, shows the pressed sprite on its own
	/// button and the plain sprite on the other two.
	/// </summary>
	void ButtonClick_Easy() {
		
		dataManager.levelDifficultyValue = DifficultyEasy;
		
		buttonSpriteEasy.spriteId = buttonSpriteEasy.GetSpriteIdByName("easy_but_press");
		buttonSpriteMedium.spriteId = buttonSpriteMedium.GetSpriteIdByName("medium_but");
		buttonSpriteHard.spriteId = buttonSpriteHard.GetSpriteIdByName("hard_but");
		
	}
	
	void ButtonClick_Medium() {
		
		dataManager.levelDifficultyValue = DifficultyMedium;
		
		buttonSpriteEasy.spriteId = buttonSpriteEasy.GetSpriteIdByName("easy_but");
		buttonSpriteMedium.spriteId = buttonSpriteMedium.GetSpriteIdByName("medium_but_press");
		buttonSpriteHard.spriteId = buttonSpriteHard.GetSpriteIdByName("hard_but");
		
	}
	
	void ButtonClick_Hard() {
		
		dataManager.levelDifficultyValue = DifficultyHard;
		
		buttonSpriteEasy.spriteId = buttonSpriteEasy.GetSpriteIdByName("easy_but");
		buttonSpriteMedium.spriteId = buttonSpriteMedium.GetSpriteIdByName("medium_but");
		buttonSpriteHard.spriteId = buttonSpriteHard.GetSpriteIdByName("hard_but_press");
		
	}

    /// <summary>
    /// Opens the leaderboard for the current level and difficulty. currentlevel must be 1 to 10 to
    /// index the ten-entry arrays, and a difficulty that matches no constant opens nothing.
    /// </summary>
    void ButtonClick_HighScore() {
        
        if (dataManager.levelDifficultyValue == DifficultyEasy) {
		    OpenFeintController.LaunchDashboardWithLeaderboardID(LeaderBoard_EASY[dataManager.currentlevel-1]);
		}
		if (dataManager.levelDifficultyValue == DifficultyHard) {
			OpenFeintController.LaunchDashboardWithLeaderboardID(LeaderBoard_HARD[dataManager.currentlevel-1]);
		}
		if (dataManager.levelDifficultyValue == DifficultyMedium) {
			OpenFeintController.LaunchDashboardWithLeaderboardID(LeaderBoard_MEDIUM[dataManager.currentlevel-1]);
		}
	}
	
}
