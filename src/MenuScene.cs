/*
 * Runs the main menu. It spins a ring sprite and slides the main menu and the options panel up and
 * down. The ButtonClick_ handlers only set StatusButton and reset Velosity, and Update then steps
 * the chosen slide one frame at a time until it ends and returns to DEFAULT_STATUS. The shared
 * DataManager, found or created in Start, holds the sound and music flags that the toggle buttons
 * show and change, and it saves data on exit.
 */
using UnityEngine;

public class MenuScene : MonoBehaviour
{   
    /// <summary>
    /// When true, Start shows the Buy button; otherwise it is hidden.
    /// </summary>
    public static bool IS_DEMO_APP = true;
    public static string ITUNES_LINK = "https://play.google.com/store/apps/details?id=net.dramefen.sd";

    /// <summary>
    /// Values of StatusButton; each non-default value picks one slide animation in Update.
    /// </summary>
    private const int DEFAULT_STATUS = 0;
    private const int START_GAME_BUTTON = 1;
    private const int OPTIONS_BUTTON = 2;
    private const int BACK_BUTTON = 3;

    /// <summary>
    /// Starting speed set by each button handler before its slide begins.
    /// </summary>
    private const float MaxVelosity = 0.15F;

    public GameObject DataManagerPrefab;
    private DataManager dataManager;
    
    private Transform myTransform;
    public AudioClip SOUND_BUTTON;
    private tk2dSprite spriteRing;

    private GameObject optionsMenu;
    
    private int StatusButton;
    /// <summary>
    /// Distance moved per frame; it grows by Acceleration while a panel slides away and shrinks
    /// while the other slides in.
    /// </summary>
    private float Velosity;
    /// <summary>
    /// Ring angle in degrees; at 0.5 per frame, a full turn takes 720 frames, 12 seconds at 60 fps.
    /// </summary>
    private float angleI = 360.0F;
    private float Acceleration = 0.01F;
    private tk2dSprite bg;
    
    void Awake()
    {
        myTransform = transform;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // All animation steps are per frame, not scaled by time, so their real speed depends on
        // the frame rate.
        Application.targetFrameRate = 60;
        
        iPhoneSettings.screenCanDarken = false;
    }

	void Start ()
	{        
        StatusButton = DEFAULT_STATUS;
        Velosity = MaxVelosity;
        Velosity = 0.5F;

        spriteRing = GameObject.Find("Ring").GetComponent<tk2dSprite>();
        optionsMenu = GameObject.Find("OptionsMenu");

        GameObject BuyButton = GameObject.Find("Buy_Button");
        BuyButton.active = IS_DEMO_APP;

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
        // Applies the stored sound and music settings as soon as the menu opens.
        dataManager.CheckSound();

        bg = GameObject.Find("BG").GetComponent<tk2dSprite>();
        float height = Camera.main.orthographicSize;
        float width = height * Camera.main.aspect;        
        bg.scale = new Vector3(width / 1.5F, height, Camera.main.orthographicSize);
        bg.gameObject.isStatic = true;

        GameObject.Find("PlateRing").isStatic = true;
	
	    // Sets both the button's state sprites and the sprite shown right now, so the button
	    // matches the stored setting before the first press.
	    tk2dButton ControllerButton = GameObject.Find("Sound_Button").GetComponent<tk2dButton>();
        tk2dSprite ControllerSprite = GameObject.Find("Sound_Button").GetComponent<tk2dSprite>();

        if (dataManager.isSound)
        {
            ControllerButton.buttonDownSprite = "sound_on_but_press";
            ControllerButton.buttonUpSprite = "sound_on_but";
            ControllerButton.buttonPressedSprite = "sound_on_but";
            ControllerButton.Commit();
            ControllerSprite.spriteId = ControllerSprite.GetSpriteIdByName("sound_on_but");
        }
        else
        {
            ControllerButton.buttonDownSprite = "sound_off_but_press";
            ControllerButton.buttonUpSprite = "sound_off_but";
            ControllerButton.buttonPressedSprite = "sound_off_but";
            ControllerButton.Commit();
            ControllerSprite.spriteId = ControllerSprite.GetSpriteIdByName("sound_off_but");
        }


        tk2dButton ControllerButton1 = GameObject.Find("Music_Button").GetComponent<tk2dButton>();
        tk2dSprite ControllerSprite1 = GameObject.Find("Music_Button").GetComponent<tk2dSprite>();

        if (dataManager.isMusic)
        {
            ControllerButton1.buttonDownSprite = "music_on_but_press";
            ControllerButton1.buttonUpSprite = "music_on_but";
            ControllerButton1.buttonPressedSprite = "music_on_but";
            ControllerButton1.Commit();
            ControllerSprite1.spriteId = ControllerSprite1.GetSpriteIdByName("music_on_but");
        }
        else
        {
            ControllerButton1.buttonDownSprite = "music_off_but_press";
            ControllerButton1.buttonUpSprite = "music_off_but";
            ControllerButton1.buttonPressedSprite = "music_off_but";
            ControllerButton1.Commit();
            ControllerSprite1.spriteId = ControllerSprite1.GetSpriteIdByName("music_off_but");
        }
	}
	
	void Update ()
	{
        // Repeated every frame, so the background follows any change in camera size or aspect.
        bg = GameObject.Find("BG").GetComponent<tk2dSprite>();
        float height = Camera.main.orthographicSize;
        float width = height * Camera.main.aspect;
        bg.scale = new Vector3(width / 1.5F, height, Camera.main.orthographicSize);

        angleI -= 0.5F;
        // Wraps back to 360 so the angle stays between 0 and 360.
        if (angleI <= 0)
        {
            angleI = 360.0F;            
        }
        spriteRing.transform.eulerAngles = new Vector3(0.0F, 0.0F, angleI);

        switch (StatusButton)
        {
            // The menu slides down faster each frame, starting at 0.15 and adding 0.01, until it
            // is 18 units from the centre; by that sum this takes about 47 frames. Then the level
            // selection scene loads.
            case START_GAME_BUTTON:
                if (Mathf.Abs(myTransform.localPosition.y) < 18)
                {
                    Velosity += Acceleration;
                    myTransform.Translate(new Vector3(0.0F, -Velosity, 0.0F));
                }
                else
                {
                    StatusButton = DEFAULT_STATUS;
                    Application.LoadLevel("LevelScene");
                }
            break;

            // The menu slides off as in the start case, and then the options panel rises, slowing
            // by Acceleration each frame and carrying over the speed the menu reached, until its y
            // reaches 0.
            case OPTIONS_BUTTON:
                if (Mathf.Abs(myTransform.localPosition.y) < 18)
                {
                    Velosity += Acceleration;
                    myTransform.Translate(new Vector3(0.0F, -Velosity, 0.0F));
                }
                else
                {                    
                    Velosity -= Acceleration;
                    optionsMenu.transform.Translate(new Vector3(0.0F, Velosity, 0.0F));

                    if (optionsMenu.transform.localPosition.y >= 0)
                    {
                        StatusButton = DEFAULT_STATUS;
                    }
                }
            break;

            // Reverse of the options slide: the options panel drops until 18 units away, then the
            // main menu rises, slowing, until its y reaches 0.
            case BACK_BUTTON:
                if (Mathf.Abs(optionsMenu.transform.localPosition.y) < 18)
                {
                    Velosity += Acceleration;
                    optionsMenu.transform.Translate(new Vector3(0.0F, -Velosity, 0.0F));
                }
                else
                {
                    Velosity -= Acceleration;
                    myTransform.Translate(new Vector3(0.0F, Velosity, 0.0F));

                    if (myTransform.localPosition.y >= 0)
                    {
                        StatusButton = DEFAULT_STATUS;
                    }
                }
            break;
        }
	}


    /// <summary>
    /// Saves the game data before quitting so settings and progress are kept.
    /// </summary>
    private void ButtonClick_ExitGame()
    {
        dataManager.SaveGameData();
        Application.Quit();
    }
    
    /// <summary>
    /// Flips the music flag and the button's state sprites together, then calls CheckSound so the
    /// new setting takes effect at once.
    /// </summary>
    private void ButtonClick_Music(GameObject spriteObject)
    {
        tk2dButton ControllerButton = spriteObject.GetComponent<tk2dButton>();
        if (dataManager.isMusic)
        {
            ControllerButton.buttonDownSprite = "music_off_but_press";
            ControllerButton.buttonUpSprite = "music_off_but";
            ControllerButton.buttonPressedSprite = "music_off_but";
            ControllerButton.Commit();
            dataManager.isMusic = false;
        }
        else
        {
            ControllerButton.buttonDownSprite = "music_on_but_press";
            ControllerButton.buttonUpSprite = "music_on_but";
            ControllerButton.buttonPressedSprite = "music_on_but";
            ControllerButton.Commit();
            dataManager.isMusic = true;
        }
        dataManager.CheckSound();
    }

    /// <summary>
    /// Same toggle as for music, applied to the sound flag and the sound button.
    /// </summary>
    private void ButtonClick_Sound(GameObject spriteObject)
    {
        tk2dButton ControllerButton = spriteObject.GetComponent<tk2dButton>();
        if (dataManager.isSound)
        {
            ControllerButton.buttonDownSprite = "sound_off_but_press";
            ControllerButton.buttonUpSprite = "sound_off_but";
            ControllerButton.buttonPressedSprite = "sound_off_but";
            ControllerButton.Commit();
            dataManager.isSound = false;
        }
        else
        {
            ControllerButton.buttonDownSprite = "sound_on_but_press";
            ControllerButton.buttonUpSprite = "sound_on_but";
            ControllerButton.buttonPressedSprite = "sound_on_but";
            ControllerButton.Commit();
            dataManager.isSound = true;
        }
        dataManager.CheckSound();
    }
    
    private void ButtonClick_Options()
    {
        // Resets the speed so every options slide starts at the same 0.15.
        Velosity = MaxVelosity;
        StatusButton = OPTIONS_BUTTON;
    }

    private void ButtonClick_Back()
    {
        Velosity = MaxVelosity;
        StatusButton = BACK_BUTTON;
    }   

    /// <summary>
    /// Opens the store page for the game, then quits the app.
    /// </summary>
    private void ButtonClick_Buy()
    {
        Application.OpenURL(ITUNES_LINK);
        Application.Quit();
    }

    /// <summary>
    /// Toggles the About object's z between 0 and 1; any z other than 0 is set to 0. Only its depth
    /// changes, not its x or y.
    /// </summary>
    private void ButtonClick_About()
    {
        GameObject about = GameObject.FindGameObjectWithTag("About");
        
        if (about.transform.position.z == 0)
        {
            about.transform.position = new Vector3(about.transform.position.x, about.transform.position.y, 1.0F);
        }
        else
        {
            about.transform.position = new Vector3(about.transform.position.x, about.transform.position.y, 0.0F);
        }
    }

    /// <summary>
    /// Starts the slide that ends by loading the level selection scene in Update.
    /// </summary>
    private void ButtonClick_StartGame()
    {
        Velosity = MaxVelosity;
        StatusButton = START_GAME_BUTTON;
    }

    /// <summary>
    /// Hands off to the dashboard controller; the menu itself keeps no state for this.
    /// </summary>
    private void ButtonClick_OpenDashboard()
    {
        OpenFeintController.OpenDashboard();
    }
}
