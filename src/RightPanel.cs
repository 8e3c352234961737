/*
 * Moves a panel in depth, to z 1 when shown and z −7 when hidden, and pins its x 3.2 units inside
 * the camera's right edge. Repeated Show or Hide calls return early.
 */
using UnityEngine;

public class RightPanel : MonoBehaviour {
	private Transform myTransform;
	
	public bool isEnable = true;

	// 初始化位置
	void Start () {
		myTransform = transform;
	}

	
	public void Show(){
		if (isEnable == true) {
			return;
		}
		isEnable = true;
		float screenHeight = 2.0f * Camera.main.orthographicSize;
		float screenWidth = screenHeight * Camera.main.aspect;
		// Orthographic size 5 at aspect 1.5 gives a width of 15, so x = 7.5 − 3.2 = 4.3.
		float overflow = screenWidth / 2.0f - 3.2f;
		myTransform.localPosition = new Vector3(overflow, myTransform.localPosition.y, 1);
	}
	public void Hide(){
		if (isEnable == false) {
			return;
		}
		isEnable = false;
		float screenHeight = 2.0f * Camera.main.orthographicSize;
		float screenWidth = screenHeight * Camera.main.aspect;
		float overflow = screenWidth / 2.0f - 3.2f;
		myTransform.localPosition = new Vector3(overflow, myTransform.localPosition.y, -7);
	}
}
