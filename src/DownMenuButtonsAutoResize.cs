/*
 * Sets this object's local x once to half the view width minus 8.5 (4.83 for a 26.67-wide view),
 * keeping y and zeroing z.
 */
using UnityEngine;

public class DownMenuButtonsAutoResize : MonoBehaviour {
	
	private Transform myTransform;
	
	void Start () {
		myTransform = transform;
		float H = 2f*Camera.main.orthographicSize;
		float W = H*Camera.main.aspect;
		float X = W/2f - 8.5f;
		
		myTransform.localPosition = new Vector3(X,myTransform.localPosition.y,0f);
	}
	
	void Update () {
	
	}
}
