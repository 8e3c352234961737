/*
 * Pans this object while the primary button or touch is held, moving it each physics tick by a
 * fixed small step in the direction the pointer moved since the last tick. The first held tick
 * after a press only records the pointer, so stale coordinates cause no jump.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {
	
	private Transform myTransform;

	public Vector3 positionCamera;
	
	public Vector3 mousePos;

	public int Counter;

	public int FrameCount;

	private float Velosity = 0.000005f;	// 乘以鼠标移动的像素数以表述移动的速度
	
	private const float x_left = 15.61681f;
    private const float y_up = 39.65347f; 
    private const float x_right = 48.35313f; 
    private const float y_down = 8.02067f;

	public bool firstTap;	// 第一次轻击，无效（避免iphone出现问题）
	
	void Awake(){
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start () {
		Counter = 0;
		FrameCount = 0;
		firstTap = true;
	}
	
	void FixedUpdate(){
		Counter = Counter + 1;
		// Counter wraps every 60 fixed steps, and FrameCount counts the wraps.
		if (Counter == 60) {
			Counter = 0;
			FrameCount = FrameCount + 1;
		}

		// 检测点击器键<=防抖动
		if (Input.GetMouseButton(0)){

			Vector3 cameraPos  = Input.mousePosition;
			if (firstTap){
				firstTap = false;
			} else {
				Vector3 delta = new Vector3(cameraPos.x - mousePos.x, cameraPos.y - mousePos.y, cameraPos.z - mousePos.z);
				float move = Vector3.Distance(cameraPos, mousePos);
				float dirX = 0.0f;
				float dirY = 0.0f;
				// Dividing by the length keeps only the direction: a (3,4) pixel drag gives move
				// 5, so dirX = 0.6 × Velosity and dirY = 0.8 × Velosity.
				if (move != 0){
					dirX = delta.x * Velosity / move;
					dirY = delta.y * Velosity / move;
				} else {
					dirX = dirY = 0;
				}
					myTransform.position = new Vector3(transform.position.x + dirX, 
				                                   	transform.position.y + dirY , transform.position.z);
			}
			mousePos = cameraPos;
		}
		
		// 第一次点击，无效
		if (Input.GetMouseButtonDown(0)){
			firstTap = false;
		}
		
		// 离开触摸屏
		if (Input.GetMouseButtonUp(0)) {
			firstTap = true;
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
