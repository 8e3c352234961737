/*
 * Shows a level's tip text while that level's game scene loads. Start first finds the shared
 * DataManager object by tag, or creates it from the prefab, and reads the current level from it.
 * It then stretches the background sprite to the camera view and picks a hint for that level.
 * Last, it loads the scene named after the level, so the hint stays on screen only until that load
 * replaces this scene.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public GameObject DataManagerPrefab;
    private DataManager dataManager;

    public AudioClip SOUND_BUTTON;

    private tk2dTextMesh labelInfo;
    private tk2dSprite bg;

    /// <summary>
    /// Stops the device screen from dimming or sleeping while this scene is open.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        iPhoneSettings.screenCanDarken = false;
    }


	void Start ()
	{
        labelInfo = GameObject.Find("labelInfo").GetComponent<tk2dTextMesh>();

        // Reuses an existing DataManager when one is already in the scene and creates one only
        // when none is tagged, so entering this scene directly still has level data.
        GameObject dataManagerObject = GameObject.FindGameObjectWithTag("DataManager");

        if (dataManagerObject == null)
        {
            dataManagerObject = Instantiate(DataManagerPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        }
        if (dataManagerObject != null)
        {            
            dataManager = dataManagerObject.GetComponent<DataManager>();
        }
        else
        {
            Debug.Log("ERROR: Dont create DataManager Object!");
            Debug.Break();
        }

        bg = GameObject.Find("BG").GetComponent<tk2dSprite>();
        // Half-height of the orthographic view times the aspect ratio gives the half-width; for
        // size 10 and aspect 1.5 the width is 15 and the sprite scale becomes (10, 10, 10).
        float height = Camera.main.orthographicSize;
        float width = height * Camera.main.aspect;        
        bg.scale = new Vector3(width / 1.5F, height, Camera.main.orthographicSize);
        bg.gameObject.isStatic = true;
	
        // Levels 1 to 10 each get their own hint; any other level, including 0 or 11, gets a
        // single space.
        switch(dataManager.currentlevel)
        {            
            case 1:
                labelInfo.text = "Upgrade your turrets to improve their power and firing radius.\nEvery turret has 3 firing modes:\nattack nearest, strongest or weakest targets.";
                break;
            case 2:
                labelInfo.text = "Air raids are introduced in this level. Remember that\nonly the rocket launcher is effective against the air targets.\nTry the new Liquid Nitrogen turret to slow down the enemies.";
                break;
            case 3:
                labelInfo.text = "Try the new Lightning bolt turret to harm several\nenemies at once. This turret has a high shooting rate.";
                break;
            case 4:
                labelInfo.text = "Use the new Flamethrower to damage all enemies in\nthe stream of fire. The enemies will continue to\nlose health as long as they are burning.";
                break;
            case 5:
                labelInfo.text = "The shell of the Mortar has a large blast radius on impact,\nwhich compensates for its low rate of fire.";
                break;
            case 6:
                labelInfo.text = "If you slow down the enemy within the fire range\nof the Mortar, its effectiveness will improve greatly.";
                break;
            case 7:
                labelInfo.text = "Avoid putting the Flamethrower near the Liquid Nitrogen.\nThe Nitrogen will put out fires and\nthe Flamethrower will unfreeze the enemy.";
                break;
            case 8:
                labelInfo.text = "Try changing your tactics against stronger opponents.";
                break;
            case 9:
                labelInfo.text = "Remember to upgrade your Flamethrower.";
                break;
            case 10:
                labelInfo.text = "All levels with all turrent types\nwill be unlocked after this mission.";
                break;
            default:
                labelInfo.text = " ";
                break;
        }

        // Applies the new text to the tk2d text mesh before the scene changes.
        labelInfo.Commit();

        // The scene name is built from the level number, so level 3 loads "GameScene Level 3"; a
        // scene with that exact name must exist.
        Application.LoadLevel("GameScene Level " + dataManager.currentlevel.ToString());	
	}
	
	void Update ()
	{
	
	}
}
