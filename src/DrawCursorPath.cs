/*
 * Keeps an arrow sprite on an inset ellipse around the camera centre, rotated by the angle from
 * the first point of one LevelData path to the camera. Start caches the engine scale and the
 * path's start point and picks the sprite; Update moves and turns the arrow every frame.
 */
using UnityEngine;

public class DrawCursorPath : MonoBehaviour {
	public  int  PathNumber;	// Номер пути который нужно рисовать
	GameObject gEngineObject;
	gameEngine gEngine; // для общих функций
    LevelData levelData;
	
	Vector2 CoordinateFirst;
	
	float   scalePoints;
	// Инициализация
	void Start () {
		gEngineObject = GameObject.FindGameObjectWithTag("Engine");
		gEngine= gEngineObject.GetComponent<gameEngine>();
		levelData = gEngineObject.GetComponent<LevelData>();
		scalePoints = gEngine.scalePoints;
		// При выходе за границу отрисовываем линию Destroy
		if(PathNumber > levelData.CountPathLevel){
			Destroy (this.gameObject);
		}
		// Path coordinates are in engine units: dividing by scalePoints gives world units, and
		// multiplying does the reverse.
		CoordinateFirst = levelData.PathMap[PathNumber,0].PointsPath[0];
        tk2dSprite spriteCursor = this.GetComponent<tk2dSprite>();
		if(PathNumber == 0){
            
            spriteCursor.spriteId = spriteCursor.GetSpriteIdByName("cursor4");
		} else {
			spriteCursor.spriteId = spriteCursor.GetSpriteIdByName("cursor2");
		}

	}
	// Бег цикла
	void Update(){
		Vector3 TargetPosition = new Vector3(
		 		(CoordinateFirst.x/scalePoints), 
		 		(CoordinateFirst.y/scalePoints), 
		 		Camera.main.transform.position.z
		        );	
		Vector2 MovedVector =  new Vector2( 		// Вектор в в нелинейной системе
                Camera.main.transform.position.x*scalePoints, 
		        Camera.main.transform.position.y*scalePoints
		        ) - CoordinateFirst;
		
		float angle = gEngine.GetAngel(MovedVector.x, MovedVector.y);
		Vector3 EndVector = TargetPosition - Camera.main.transform.position;
		EndVector.Normalize();
		float cameraSize = Camera.main.orthographicSize;
		float cameraWidth = cameraSize * Camera.main.aspect;
		// Orthographic size is half the view height and size times aspect is half the width, so
		// the arrow stays 2.5 units inside each edge; with size 10 and aspect 1.5, a direction of
		// (0.6, 0.8) becomes an offset of (7.5, 6).
		float scaleX = cameraWidth - 2.5f;
		float scaleY = cameraSize - 2.5f;
		EndVector = new Vector3(  EndVector.x * scaleX, EndVector.y * scaleY, EndVector.z);
		Vector3 EndPosition = Camera.main.transform.position + EndVector;
		
		this.transform.position = new Vector3(EndPosition.x,EndPosition.y,-9f);
		this.transform.eulerAngles = new Vector3(0,0,angle*Mathf.Rad2Deg);
	}
}
