using UnityEngine;

/// <summary>
/// Zooms with the mouse wheel or a two-finger pinch around the cursor or the pinch midpoint, then
/// clamps the camera so the view stays inside a 64 by 48 world-unit map.
/// </summary>
public class DragObjectZoom : MonoBehaviour {
	private Transform myTransform;
	private gameEngine gEngine;
	private AutoResizePanel autoResizePanel;

	// Начало. переменные для зума
	private float cameraSizeFirst = 10f;
	private float distanceFirst, distanceNew;
	private float cameraSizeNew;
	private Vector2 zoomCenterFirst,zoomCenterNew;
	private Vector3 newPos;
	private Vector2 cameraPositionNew;
	private Vector2 zoomCenterD;
	private Vector2  deltaCenter1,deltaCenter2;
	// Конец. переменные для зума
	private float cameraWidthNew;
	public float Scroll;

	void Start () {
		myTransform = transform;
		GameObject gEngineObject = GameObject.FindGameObjectWithTag("Engine");
		if(gEngineObject!= null){	// Если объект найден
			gEngine= gEngineObject.GetComponent<gameEngine>();	// gEngine указывает на скрипт
		}
		// Начало. переменные для зума
		cameraSizeFirst = 0f;
		// Конец. переменные для зума
		autoResizePanel = GetComponent<AutoResizePanel>();
	}
	
	/// <summary>
	/// Does nothing until the engine is found and initialised, and while options or the
	/// end-of-level screen are open.
	/// </summary>
	public void Update () {
		if(gEngine == null) return;
		if(gEngine.isOptions) return;
		if(gEngine.isEndLevel) return;
		if(!gEngine.isInitEngine) return;

        // начало. передвижение карты при зумировании
	    if(Input.GetAxis("Mouse ScrollWheel") != 0f){
		    Scroll = Input.GetAxis("Mouse ScrollWheel");
		    cameraSizeFirst = Camera.main.orthographicSize;
		    // Wheel up shrinks the view: a scroll of 0.1 on size 15 gives 15 - 0.5 = 14.5.
		    cameraSizeNew = -5.0f*Scroll + cameraSizeFirst;
		    zoomCenterFirst =  new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		    // The world point under the cursor is taken before the size changes, so it can be kept
		    // under the cursor afterwards.
		    zoomCenterFirst = Camera.main.ScreenToWorldPoint(zoomCenterFirst);
            if (cameraSizeNew > 24f){
                cameraSizeNew = 24f;
            }
		    cameraWidthNew= cameraSizeNew*Camera.main.aspect;
		    // The half-width is capped at 32 so the view is never wider than the 64-unit map; on a
		    // 16:9 screen this caps the size at 18.
		    if(cameraWidthNew > 32){
			    cameraSizeNew = 32/Camera.main.aspect;
		    }
		    // The minimum of 10 is checked last, so it wins over both maximum caps.
		    if(cameraSizeNew < 10){
			    cameraSizeNew = 10;
		    }
		    cameraWidthNew= cameraSizeNew*Camera.main.aspect;
		    newPos = myTransform.position;
		    zoomCenterNew =  new Vector2( Input.mousePosition.x ,Input.mousePosition.y);
		    // Maps the cursor pixel to the range -1..1 from the screen's left or bottom edge to
		    // its right or top edge.
		    zoomCenterD = new Vector2(2.0f * zoomCenterNew.x / Screen.width - 1.0f, 2.0f * zoomCenterNew.y / Screen.height - 1.0f);
		    deltaCenter1= new Vector2(cameraWidthNew*zoomCenterD.x,cameraSizeNew*zoomCenterD.y);
		    // Moves the camera so that the remembered world point lands under the same screen spot
		    // at the new size.
		    deltaCenter2 = zoomCenterFirst - deltaCenter1;
		    newPos = new Vector3(deltaCenter2.x,deltaCenter2.y,newPos.z);	
		    // начало. проверка нового положения карты в пределах экрана

			float scaleH = 1.35f*cameraSizeNew / 10f;
			float scaleV = 1.8f*cameraSizeNew / 10f;
			float camH = 2 * cameraSizeNew;
			float camW = camH*Camera.main.aspect;
			float leftBorder = camW/2;
			float rightBorder = 64 - camW/2;
			float upBorder = 48 - camH/2 + scaleH;
			float downBorder = camH/2 - scaleV;
		    // The x checks run min then max, so if the view were wider than the map the right
		    // border would win.
		    if(newPos.x <leftBorder){
                newPos.x = leftBorder;
		    }
		    if(newPos.x >rightBorder){
                newPos.x = rightBorder;
            }		
		    if(newPos.y <downBorder){
                newPos.y = downBorder;
            }		
		    if(newPos.y >upBorder){
                newPos.y = upBorder;
            }		
		    // конец. проверка нового положения карты в пределах экрана
		    myTransform.position = newPos;
		    Camera.main.orthographicSize = cameraSizeNew;
		    // Called after the size changes so the panel is laid out for the new camera.
		    autoResizePanel.UpdatePanel();
		}
        // конец. передвижение карты при зумировании

        // начало. зумирование карты при увеличении и уменьшении изображения

		Input.multiTouchEnabled = true;
		//	Проверяем: если два пальца одновременно нажаты к экрану - переходим к масштабированию
		if (Input.touchCount == 2) {
			//	Если один из пальцев начал касание экрана, записываем длину расстояния между ними
			if (Input.GetTouch (0).phase == TouchPhase.Began || Input.GetTouch (1).phase == TouchPhase.Began) {
				// The size, finger distance and world midpoint are stored when either finger
				// touches down; later moves are measured against these.
				cameraSizeFirst = Camera.main.orthographicSize;
				distanceFirst = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
				zoomCenterFirst = 0.5f * (Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position) + Camera.main.ScreenToWorldPoint (Input.GetTouch (1).position));
			}
			// В противном случае отслеживаем изменение дистанции и масштабируем полотно
			else if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved) {
				distanceNew = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
				if (distanceNew != 0f) { //	Проверка наличия данных чтобы не делить на ноль
					// Spreading the fingers to twice the starting distance halves the size: 20 *
					// 100 / 200 = 10.
					cameraSizeNew = cameraSizeFirst * distanceFirst / distanceNew;
					if (cameraSizeNew > 24) {
						cameraSizeNew = 24;
					}
					cameraWidthNew = cameraSizeNew * Camera.main.aspect;
					if (cameraWidthNew > 32) {
						cameraSizeNew = 32 / Camera.main.aspect;
					}
					if (cameraSizeNew < 10) {
						cameraSizeNew = 10;
                    }
                    cameraWidthNew = cameraSizeNew * Camera.main.aspect;
                    newPos = myTransform.position;
					// The pinch midpoint in pixels is placed over the world midpoint stored at
					// touch-down, so the map follows the fingers.
					zoomCenterNew = 0.5f * (Input.GetTouch (0).position + Input.GetTouch (1).position);
					zoomCenterD = new Vector2 (2.0f * zoomCenterNew.x / Screen.width - 1.0f, 2.0f * zoomCenterNew.y / Screen.height - 1.0f);
					deltaCenter1 = new Vector2 (cameraWidthNew * zoomCenterD.x, cameraSizeNew * zoomCenterD.y);
					deltaCenter2 = zoomCenterFirst - deltaCenter1;
					newPos = new Vector3 (deltaCenter2.x, deltaCenter2.y, newPos.z);	
					// начало. проверка нового положения карты в пределах экрана

					float scaleH = 1.35f*cameraSizeNew / 10f;
					float scaleV = 1.8f*cameraSizeNew / 10f;
					float camH = 2 * cameraSizeNew;
					float camW = camH*Camera.main.aspect;
					float leftBorder = camW/2;
					float rightBorder = 64 - camW/2;
					float upBorder = 48 - camH/2 + scaleH;
					float downBorder = camH/2 - scaleV;

					if(newPos.x <leftBorder){
                        newPos.x = leftBorder;
                    }
					if(newPos.x >rightBorder){
                        newPos.x = rightBorder;
                    }		
					if(newPos.y <downBorder){
                        newPos.y = downBorder;
                    }		
					if(newPos.y >upBorder){
                        newPos.y = upBorder;
                    }		
					// конец. проверка нового положения карты в пределах экрана
					myTransform.position = newPos;
					Camera.main.orthographicSize = cameraSizeNew;
					autoResizePanel.UpdatePanel();
				}
			}
		}
        // конец. зумирование карты при увеличении и уменьшении изображения
    }
}
