/*
 * Keeps the device screen from dimming, caps the frame rate at 60, shows the title variant that
 * matches the demo flag, and loads MenuScene when ButtonClick is called.
 */
using UnityEngine;

public class SplashScene: MonoBehaviour {

	void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
		iPhoneSettings.screenCanDarken = false;
	}
	
	// Use this for initialization
	void Start () {
		// 特殊的需求操作
		GameObject title2 = GameObject.Find("Title2");
		GameObject title2_lite = GameObject.Find("Title2_Lite");
		if (MenuScene.IS_DEMO_APP) {
			title2.active = false;
			title2_lite.active = true;
		} else {
			title2.active = true;
			title2_lite.active = false;
		}
	}

	void ButtonClick(){
		Application.LoadLevel("MenuScene");
	}
}
