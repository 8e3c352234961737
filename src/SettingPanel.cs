/*
 * Shows or hides the panel by setting its local z to 1 or −7 while keeping x and y. It starts
 * shown, so the first Show returns early.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour {
	private Transform myTransform;
	
	private bool isEnable = true;

	// 初始化位置
	void Start () {
		myTransform = transform;
	}

	
	public void Show(){
		if (isEnable == true) {
			return;
		}
		isEnable = true;
		myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, 1);
	}
	public void Hide(){
		if (isEnable == false) {
			return;
		}
		isEnable = false;
		myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, -7);
	}
}
