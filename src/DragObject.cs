/*
 * Moves this object across a 64 by 48 area when the player drags on the map with the mouse or a
 * single finger. Update does nothing until a gameEngine is found and initialised, or while options
 * or the end of a level are showing. A left press on any collider not tagged CollisionPanel
 * deselects towers and starts a drag, while a press on a panel blocks dragging until release. Each
 * new position is clamped using the main camera's size, leaving extra room for the top and bottom
 * bars.
 */
using UnityEngine;

public class DragObject : MonoBehaviour {
	private const int UPGRADE_STATUS_FREE = 0;
	private const int UPGRADE_STATUS_BEGIN = 1;
	private const int UPGRADE_STATUS_PROCESS = 2;
	private const float MAX_SPEED_SCROLL = 0.5f;
	
	private Transform target = null;
    public Color selectedColor;
    public float vel;
	private Transform myTransform;
	private gameEngine gEngine;
	
	/**Если нажали на панель, обнуляем({@code true} если нажали на панель)*/
	private bool isCollisionPanel;
	
	public float speedMouse;
	public float speedTouche;
	
	private Vector3 screenPos;
	private Vector3 offset;
	
	private Vector3 currentScreenPos;
	private Vector3 currentPos;
	
	private Vector2 toucheBegin;
	
	/** <code>true</code> если было тапание */
	private bool isTap;
	
	void Start (){
		
		speedTouche = 0.07f;
		speedMouse = 0.8f;
		
		myTransform = transform;
		isCollisionPanel = false;
		GameObject engine = GameObject.FindGameObjectWithTag("Engine");
		if (engine != null) gEngine = engine.GetComponent<gameEngine>();
		
		isTap = false;
	}
	
	public void Update()
	{
		if (gEngine == null) {
			return;
		}
		
		if (gEngine.isOptions ) {
			return;
		}
		if (gEngine.isEndLevel) {
			return;
		}
		if (!gEngine.isInitEngine) {
			return;
		}
		
		
		// isTap marks a left press not cancelled by a right press; a drag can start only while it
		// is set.
		if (Input.GetMouseButtonDown(0)) {
			isTap = true;
		}
		
		if (Input.GetMouseButtonDown(1)) {
			isTap = false;
		}
		
		
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
			isCollisionPanel = false;
			isTap = false;
		}
		
		// target only records that a drag began on a non-panel collider, since the movement is
		// applied to this object rather than to target. A press that hits no collider starts
		// nothing.
		if (Input.GetMouseButton(0) && target == null && isTap){
			
			//Проверка: нажали на panelControll или на экран
			Vector3 pos = new Vector3(Input.mousePosition.x,Input.mousePosition.y, 0f);
			var ray = Camera.main.ScreenPointToRay(pos);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.transform.tag != "CollisionPanel") {
					gEngine.rightPanelHide();
					gEngine.selectedTower = null;
					
					GameObject[] towers = GameObject.FindGameObjectsWithTag("Tower");
					if (towers!=null) {
						for (int i = 0; i<towers.Length; i++) {
							Tower tower = towers[i].GetComponent<Tower>();
							// Towers that are disabled or being upgraded keep their radius shown.
							if (tower.isEnable && tower.isUpgrade == UPGRADE_STATUS_FREE) {
								tower.isShowRadius = false;
							}
						}
					}
					
					target = hit.transform;
				}
				else {
					isCollisionPanel = true;
				}
				
			}
		}
		else if( Input.GetMouseButtonUp(0) && target != null ){
			target = null;
		}
		
		if( target != null && !isCollisionPanel){
			Vector3 newPosition = new Vector3(0f,0f,0f);
				
			bool isNeedPosition = false;
			
			// Only a single touch pans; with two or more fingers nothing moves.
			if (Input.touchCount == 1) {
				if (Input.touchCount > 0) {
					if (Input.GetTouch(0).phase == TouchPhase.Began) {
						toucheBegin = Input.GetTouch(0).position;
					}
				}
				if (Input.touchCount > 0) {
					if (Input.GetTouch(0).phase == TouchPhase.Moved) {
						Vector2 delta = Input.GetTouch(0).deltaPosition;
						// The first Moved after Began uses the distance from the start point, and
						// later ones the per-frame delta, because the start point is reset to zero
						// below.
						if (toucheBegin.x != 0 && toucheBegin.y != 0) {
							delta = Input.GetTouch(0).position - toucheBegin;
						}
						// Subtracting the delta moves this object opposite to the finger, so the
						// content follows it.
						newPosition = myTransform.position - new Vector3(delta.x, delta.y, 0f)*speedTouche;
						isNeedPosition = true;
						toucheBegin = new Vector2(0f,0f);
					}
				}
			}
			else if (Input.touchCount == 0) {
				Vector3 delta = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0f);
				newPosition = myTransform.position-delta*speedMouse;
				isNeedPosition = true;
			}
			
			if (isNeedPosition) {
				// Example: orthographicSize 10 and aspect 1.6 give H 20 and W 32, so x is kept
				// within 16 to 48 and y within 8.2 to 39.35.
				float shiftPanelDown = 1.35f*Camera.main.orthographicSize/10;
				float shiftPanelUp = 1.8f*Camera.main.orthographicSize/10;
				
				float H = 2f*Camera.main.orthographicSize;
				float W = H*Camera.main.aspect;
				
				float minX = W/2;
				float minY = H/2f-shiftPanelUp;
				
				float maxX = 64f-W/2f;
				float maxY = 48f-H/2f + shiftPanelDown;
				
				if (newPosition.x < minX) newPosition.x = minX;
				if (newPosition.x > maxX) newPosition.x = maxX;
				if (newPosition.y < minY) newPosition.y = minY;
				if (newPosition.y > maxY) newPosition.y = maxY;
				
				// Translate receives the offset from the current position to the clamped target.
				newPosition = newPosition - myTransform.position;
				myTransform.Translate(newPosition.x,newPosition.y,0f);
			}
		}
	}
}
