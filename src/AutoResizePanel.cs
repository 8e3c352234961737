/*
 * Lays out the in-game HUD for the current orthographic camera size: the right-hand tower panel,
 * the settings panel, the bottom button bar and the top status bar. Start looks up each sprite,
 * text mesh and panel collider once by scene object name. It records the view's half-width at that
 * moment in WSave and then calls UpdatePanel, which can be called again whenever the camera size
 * changes. UpdatePanel reads the current half-height and half-width into H and W and places each
 * element through one of four helpers. All four scale the element by H, so it keeps its share of
 * the screen.
 */
using UnityEngine;

public class AutoResizePanel : MonoBehaviour {
	/// <summary>
	/// Vertical anchors as fractions of the half-height H: -0.91 puts the bottom bar's centre 91%
	/// of the way from the middle to the lower edge, and 0.89 puts the top bar almost as far up.
	/// </summary>
	private const float Y_DOWN_PANEL = -0.91f;
	private const float Y_UP_PANEL = 0.89f;
	
	private tk2dSprite Button_Options;
	private tk2dSprite Button_Pause;
	private tk2dSprite Button_Speed;
	private tk2dSprite Button_Wave;
	private tk2dSprite downBorder;
	
	private tk2dSprite Button_Flamethrower;
	private tk2dSprite Button_Howitzer;
	private tk2dSprite Button_Lightning;
	private tk2dSprite Button_MachineGun;
	private tk2dSprite Button_Nitrogen;
	private tk2dSprite Button_RocketLauncher;
	
	private tk2dTextMesh label_Flamethrower;
	private tk2dTextMesh label_Howitzer;
	private tk2dTextMesh label_Lightning;
	private tk2dTextMesh label_MachineGun;
	private tk2dTextMesh label_Nitrogen;
	private tk2dTextMesh label_RocketLauncher;
	
	//UPGRADE PANEL
	private tk2dTextMesh Label_Health;
	private tk2dTextMesh Label_Info;
	private tk2dTextMesh Label_Money;
	private tk2dTextMesh Label_Wave;
	private tk2dSprite UpPanel;
	
	//SETTING PANEL
	private tk2dSprite ButtonExitGame;
	private tk2dSprite ButtonRestartLevel;
	private tk2dSprite ButtonResumeGame;
	private tk2dSprite Music_Button;
	private tk2dSprite Sound_Button;
	private tk2dSprite SettingPanel;
	
	private tk2dTextMesh labelExitGame;
	private tk2dTextMesh labelRestartLevel;
	private tk2dTextMesh labelResumeGame;
	private tk2dTextMesh labelMusic;
	private tk2dTextMesh labelSound;
	
	
	//RIGHT PANEL
	private tk2dSprite RightBackground;
	private tk2dSprite Button_Nearest;
	private tk2dSprite Button_Sale;
	private tk2dSprite Button_Strong;
	private tk2dSprite Button_Upgrade;
	private tk2dSprite Button_Weak;
	private tk2dSprite Plate;
	private tk2dSprite progressUpgrade;
	private tk2dSprite progressUpgradeBorder;
	private tk2dTextMesh labelTowerInfo;
	private tk2dTextMesh labelTowerName;
	private tk2dTextMesh labelNearest;
	private tk2dTextMesh labelSale;
	private tk2dTextMesh labelStrong;
	private tk2dTextMesh labelUpgrade;
	private tk2dTextMesh labelWeak;
	
	
	/// <summary>
	/// Hit areas for the two bars and the right panel; each UpdatePanel call sets their sizes from
	/// the current view.
	/// </summary>
	private BoxCollider ColliderDownPanel;
	private BoxCollider ColliderUpPanel;
	private BoxCollider ColliderRightPanel;
	
	/// <summary>
	/// Half-width of the view, captured once in Start. The Static helpers treat their x as world
	/// units at this width and rescale by W/WSave, so elements keep their relative place after a
	/// size change.
	/// </summary>
	private float WSave;
	/// <summary>
	/// H is the current half-height (orthographicSize) and W the matching half-width; both are
	/// refreshed at the top of every UpdatePanel call.
	/// </summary>
	private float H; //SIZE CAMERA
	private float W;  //SIZE CAMERA
	
	/// <summary>
	/// Base depths for the settings and right panels; their buttons and labels are placed 0.1 and
	/// 0.2 below these. Start overwrites any Inspector value with 1.2, so to change them, set them
	/// after Start and call UpdatePanel again.
	/// </summary>
	public float Z_SETTING_PANEL, Z_RIGHT_PANEL;
	
	/// <summary>
	/// Each lookup assumes the named object exists in the scene: GameObject.Find returns null
	/// otherwise, and the chained GetComponent call then throws, which stops Start before
	/// UpdatePanel runs.
	/// </summary>
	void Start () {
		
		RightBackground = GameObject.Find("RightBackground").GetComponent<tk2dSprite>();
		Button_Nearest = GameObject.Find("Button_Nearest").GetComponent<tk2dSprite>();
		Button_Sale = GameObject.Find("Button_Sale").GetComponent<tk2dSprite>();
		Button_Strong = GameObject.Find("Button_Strong").GetComponent<tk2dSprite>();
		Button_Upgrade = GameObject.Find("Button_Upgrade").GetComponent<tk2dSprite>();
		Button_Weak = GameObject.Find("Button_Weak").GetComponent<tk2dSprite>();
		Plate = GameObject.Find("Plate").GetComponent<tk2dSprite>();
		progressUpgrade = GameObject.Find("progressUpgrade").GetComponent<tk2dSprite>();
		progressUpgradeBorder = GameObject.Find("progressUpgradeBorder").GetComponent<tk2dSprite>();
		labelTowerInfo = GameObject.Find("labelTowerInfo").GetComponent<tk2dTextMesh>();
		labelTowerName = GameObject.Find("labelTowerName").GetComponent<tk2dTextMesh>();
		labelNearest = GameObject.Find("labelNearest").GetComponent<tk2dTextMesh>();
		labelSale = GameObject.Find("labelSale").GetComponent<tk2dTextMesh>();
		labelStrong = GameObject.Find("labelStrong").GetComponent<tk2dTextMesh>();
		labelUpgrade = GameObject.Find("labelUpgrade").GetComponent<tk2dTextMesh>();
		labelWeak = GameObject.Find("labelWeak").GetComponent<tk2dTextMesh>();
		
		SettingPanel = GameObject.Find("SettingPanel").GetComponent<tk2dSprite>();
		ButtonExitGame = GameObject.Find("ButtonExitGame").GetComponent<tk2dSprite>();
		ButtonRestartLevel = GameObject.Find("ButtonRestartLevel").GetComponent<tk2dSprite>();
		ButtonResumeGame = GameObject.Find("ButtonResumeGame").GetComponent<tk2dSprite>();
		Music_Button = GameObject.Find("Music_Button").GetComponent<tk2dSprite>();
		Sound_Button = GameObject.Find("Sound_Button").GetComponent<tk2dSprite>();
		
		labelExitGame = GameObject.Find("labelExitGame").GetComponent<tk2dTextMesh>();
		labelRestartLevel = GameObject.Find("labelRestartLevel").GetComponent<tk2dTextMesh>();
		labelResumeGame = GameObject.Find("labelResumeGame").GetComponent<tk2dTextMesh>();
		labelMusic = GameObject.Find("labelMusic").GetComponent<tk2dTextMesh>();
		labelSound = GameObject.Find("labelSound").GetComponent<tk2dTextMesh>();
		
		downBorder = GameObject.Find("downBorder").GetComponent<tk2dSprite>();
		Button_Options = GameObject.Find("Button_Options").GetComponent<tk2dSprite>();
		Button_Pause = GameObject.Find("Button_Pause").GetComponent<tk2dSprite>();
		Button_Speed = GameObject.Find("Button_Speed").GetComponent<tk2dSprite>();
		Button_Wave = GameObject.Find("Button_Wave").GetComponent<tk2dSprite>();
		
		Button_Flamethrower = GameObject.Find("Button_Flamethrower").GetComponent<tk2dSprite>();
		Button_Howitzer = GameObject.Find("Button_Howitzer").GetComponent<tk2dSprite>();
		Button_Lightning = GameObject.Find("Button_Lightning").GetComponent<tk2dSprite>();
		Button_MachineGun = GameObject.Find("Button_MachineGun").GetComponent<tk2dSprite>();
		Button_Nitrogen = GameObject.Find("Button_Nitrogen").GetComponent<tk2dSprite>();
		Button_RocketLauncher = GameObject.Find("Button_RocketLauncher").GetComponent<tk2dSprite>();
		UpPanel =  GameObject.Find("UpPanel").GetComponent<tk2dSprite>();
		
		label_Flamethrower = GameObject.Find("label_Flamethrower").GetComponent<tk2dTextMesh>();
		label_Howitzer = GameObject.Find("label_Howitzer").GetComponent<tk2dTextMesh>();
		label_Lightning = GameObject.Find("label_Lightning").GetComponent<tk2dTextMesh>();
		label_MachineGun = GameObject.Find("label_MachineGun").GetComponent<tk2dTextMesh>();
		label_Nitrogen = GameObject.Find("label_Nitrogen").GetComponent<tk2dTextMesh>();
		label_RocketLauncher = GameObject.Find("label_RocketLauncher").GetComponent<tk2dTextMesh>();
		
		Label_Health = GameObject.Find("Label_Health").GetComponent<tk2dTextMesh>();
		Label_Info = GameObject.Find("Label_Info").GetComponent<tk2dTextMesh>();
		Label_Money = GameObject.Find("Label_Money").GetComponent<tk2dTextMesh>();
		Label_Wave = GameObject.Find("Label_Wave").GetComponent<tk2dTextMesh>();
		
		
		//INIT COLLIDER
		ColliderDownPanel = GameObject.Find("ColliderDownPanel").GetComponent<BoxCollider>();
		ColliderUpPanel = GameObject.Find("ColliderUpPanel").GetComponent<BoxCollider>();
		ColliderRightPanel = GameObject.Find("ColliderRightPanel").GetComponent<BoxCollider>();
		// Measured before the first UpdatePanel, so at startup W equals WSave and every Static x
		// is used unchanged.
		WSave = Camera.main.orthographicSize*Camera.main.aspect;
		
		Z_SETTING_PANEL = 1.2f;
		Z_RIGHT_PANEL = 1.2f;
		UpdatePanel();
	}
	
	/// <summary>
	/// Repositions and rescales every cached element from the camera's current size. It depends
	/// only on the camera and the cached references, so repeated calls with the same camera give
	/// the same layout.
	/// </summary>
	public void UpdatePanel() {
		H = Camera.main.orthographicSize;
		W = H*Camera.main.aspect;
		
		// Right-panel column, 3.2 units in from the right edge at startup width; for example, a
		// WSave of 13.33 gives x 10.13. The background sits half a unit further left, and the
		// tower name and info labels sit 3 units left of the column.
		float xrp = WSave - 3.2f;
		setPosPanelStatic(RightBackground, xrp - 0.5f,0f, Z_RIGHT_PANEL);
		// Each button and its label share x and y, with the label 0.1 lower in z than its button
		// and buttons 0.1 lower than the background, so the three layers never share a depth.
		setPosPanelStatic(Button_Nearest, xrp,-0.352918f, Z_RIGHT_PANEL-0.1f);
		setPosPanelStatic(Button_Sale, xrp,0.08999999f, Z_RIGHT_PANEL-0.1f);
		setPosPanelStatic(Button_Strong, xrp,-0.5100001f, Z_RIGHT_PANEL-0.1f);
		setPosPanelStatic(Button_Upgrade, xrp,-0.1375736f, Z_RIGHT_PANEL-0.1f);
		setPosPanelStatic(Button_Weak, xrp,-0.6622137f, Z_RIGHT_PANEL-0.1f);
		setPosPanelStatic(Plate, xrp,0.5648528f, Z_RIGHT_PANEL-0.1f);
		setPosPanelStatic(progressUpgrade, xrp,0.2575736f, Z_RIGHT_PANEL-0.1f);
		setPosPanelStatic(progressUpgradeBorder, xrp,0.2575736f, Z_RIGHT_PANEL-0.2f);
		setPosPanelStatic(labelTowerInfo, xrp - 3f,0.5f, Z_RIGHT_PANEL-0.2f);
		setPosPanelStatic(labelTowerName, xrp - 3f,0.65f, Z_RIGHT_PANEL-0.2f);
		setPosPanelStatic(labelNearest, xrp,-0.352918f, Z_RIGHT_PANEL-0.2f);
		setPosPanelStatic(labelSale, xrp,0.08999999f,Z_RIGHT_PANEL-0.2f);
		setPosPanelStatic(labelStrong, xrp,-0.5100001f, Z_RIGHT_PANEL-0.2f);
		setPosPanelStatic(labelUpgrade, xrp,-0.1375736f, Z_RIGHT_PANEL-0.2f);
		setPosPanelStatic(labelWeak, xrp,-0.6622137f, Z_RIGHT_PANEL-0.2f);
		
		
		
		//SETTING PANEL
		setPosPanelStatic(this.SettingPanel ,0f,0f, Z_SETTING_PANEL);
		setPosPanelStatic(this.ButtonExitGame ,0f,-0.6f, Z_SETTING_PANEL-0.1f);
		setPosPanelStatic(this.ButtonRestartLevel ,0f,0.3124264f, Z_SETTING_PANEL-0.1f);
		setPosPanelStatic(this.ButtonResumeGame ,0f,0.5824264f, Z_SETTING_PANEL-0.1f);
		setPosPanelStatic(this.Music_Button ,0f,-0.2629179f, Z_SETTING_PANEL-0.1f);
		setPosPanelStatic(this.Sound_Button ,0f,-0.007082047f, Z_SETTING_PANEL-0.1f);
		
		setPosPanelStatic(this.labelExitGame ,0f,-0.6f, Z_SETTING_PANEL-0.2f);
		setPosPanelStatic(this.labelRestartLevel ,0f,0.3124264f, Z_SETTING_PANEL-0.2f);
		setPosPanelStatic(this.labelResumeGame ,0f,0.5824264f, Z_SETTING_PANEL-0.2f);
		setPosPanelStatic(this.labelMusic ,0f,-0.2629179f, Z_SETTING_PANEL-0.2f);
		setPosPanelStatic(this.labelSound ,0f,-0.007082047f, Z_SETTING_PANEL-0.2f);
		
		
		
		//DOWN PANEL
		setPosPanel(downBorder, 0f ,Y_DOWN_PANEL,1.1f);
		
		// The right-hand group counts leftwards from 1 unit inside the right edge in 2.5-unit
		// steps, with a 3.5-unit gap before Button_Wave.
		float xl = WSave-1f;
		setPosPanelStatic(Button_Options,xl, Y_DOWN_PANEL,1f);
		setPosPanelStatic(Button_Speed,xl-2.5f, Y_DOWN_PANEL,1);
		setPosPanelStatic(Button_Pause,xl-5f, Y_DOWN_PANEL,1f);
		setPosPanelStatic(Button_Wave,xl-8.5f, Y_DOWN_PANEL,1f);
		
		// The left-hand group of six buttons counts rightwards from 1.5 units inside the left
		// edge, 2.5 units apart. Each label takes its button's x, slightly lower at -0.95 and at z
		// 0.5.
		float xr = -WSave+1.5f;
		
		setPosPanelStatic(Button_MachineGun,xr, Y_DOWN_PANEL,1);
		setPosPanelStatic(Button_RocketLauncher,xr+2.5f, Y_DOWN_PANEL,1);
		setPosPanelStatic(Button_Nitrogen,xr+5f, Y_DOWN_PANEL,1);
		setPosPanelStatic(Button_Lightning,xr+7.5f, Y_DOWN_PANEL,1);
		setPosPanelStatic(Button_Flamethrower,xr+10f, Y_DOWN_PANEL,1);
		setPosPanelStatic(Button_Howitzer,xr+12.5f, Y_DOWN_PANEL,1);
		
		setPosPanelStatic(label_MachineGun,xr, -0.95000005f,0.5f);
		setPosPanelStatic(label_RocketLauncher,xr+2.5f, -0.95000005f,0.5f);
		setPosPanelStatic(label_Nitrogen,xr+5f, -0.95000005f,0.5f);
		setPosPanelStatic(label_Lightning,xr+7.5f, -0.95000005f,0.5f);
		setPosPanelStatic(label_Flamethrower,xr+10f, -0.95000005f,0.5f);
		setPosPanelStatic(label_Howitzer,xr+12.5f, -0.95000005f,0.5f);
		
		//UP PANEL
		setPosPanel(UpPanel, 0f ,Y_UP_PANEL,1.1f);
		
		// The status labels use fixed x positions in startup units, moved only by the W/WSave
		// factor when the width changes.
		setPosPanelStatic(Label_Health, -7.033315f,0.93f,0.5f);
		setPosPanelStatic(Label_Info, 7.44704f,0.93f,0.5f);
		setPosPanelStatic(Label_Money, -11.37742f,0.93f,0.5f);
		setPosPanelStatic(Label_Wave, -1.034311f,0.93f,0.5f);
		
		
		
		
		
		
		
		//COLLIDER
		ColliderDownPanel.size = new Vector3(W*2f,H/10*1.8f,0.0F);
		ColliderUpPanel.size = new Vector3(W*2f,H/10*1.8f,0.0F);
		ColliderRightPanel.size = new Vector3(H/10*6.8f,H/10*20f,0.0F);
		
	}
	
	/**
	* устанавливает позицию лэйблов по ширине и высоте в зависимости от размера экрана
	* x - тут значение не из диапазона [-1;1] <br>
	* y - от -1 до 1
	*/
	private void setPosPanel(tk2dSprite panelSprite,float x,float y, float z){
		// Both x and y are fractions of the half-extents, so x 0.5 with W at 15 lands at 7.5.
		// Unlike the Static variant, this one ignores WSave and follows the width directly.
		panelSprite.transform.localPosition = new Vector3(x*W,y*H,z);
		// A uniform scale of H keeps the sprite the same fraction of the screen: doubling
		// orthographicSize doubles its world size.
		panelSprite.scale = new Vector3(H,H,H);
		
		
		BoxCollider c = panelSprite.GetComponent<BoxCollider>();
		if(c!=null) {
			// sizeBoxCollider holds the collider's design size, copied from the collider while it
			// is still zero on both axes. Later calls scale from that stored value, so repeated
			// layouts never compound the size.
			if(panelSprite.sizeBoxCollider.x == 0 && panelSprite.sizeBoxCollider.y == 0) {
				panelSprite.sizeBoxCollider = c.size;
			}
			// The stored size counts as the size at H 10: a stored (2,1) becomes (1,0.5) when H is
			// 5.
			c.size = new Vector3(H/10*panelSprite.sizeBoxCollider.x,H/10*panelSprite.sizeBoxCollider.y,0.0F);
		}
	}
	
	/// <summary>
	/// Text variant of the same placement; it has no collider step.
	/// </summary>
	private void setPosPanel(tk2dTextMesh panelSpriteText,float x,float y, float z){
		panelSpriteText.transform.localPosition = new Vector3(x*W,y*H,z);
		panelSpriteText.scale = new Vector3(H,H,H);
		
		// Commit applies the new position and scale to the text mesh so it is rebuilt at this
		// size.
		panelSpriteText.Commit();
	}
	
	private void setPosPanelStatic(tk2dSprite panelSprite,float x,float y, float z){
		// x is scaled by W/WSave instead of W. At startup the factor is 1; if the half-width later
		// goes from 15 to 12, an x of 10 becomes 8, while y still scales with H.
		panelSprite.transform.localPosition = new Vector3(x*(W/WSave),y*H,z);
		panelSprite.scale = new Vector3(H,H,H);
		
		// Same cached-collider scaling as in setPosPanel.
		BoxCollider c = panelSprite.GetComponent<BoxCollider>();
		if(c!=null) {
			if(panelSprite.sizeBoxCollider.x == 0 && panelSprite.sizeBoxCollider.y == 0) {
				panelSprite.sizeBoxCollider = c.size;
			}
			c.size = new Vector3(H/10*panelSprite.sizeBoxCollider.x,H/10*panelSprite.sizeBoxCollider.y,0.0F);
		}
	}
	
	private void setPosPanelStatic(tk2dTextMesh panelSpriteText,float x,float y, float z){
		// Same x and y rule as the sprite overload, followed by Commit.
		panelSpriteText.transform.localPosition = new Vector3(x*(W/WSave),y*H,z);
		panelSpriteText.scale = new Vector3(H,H,H);
		
		panelSpriteText.Commit();
	}
}
