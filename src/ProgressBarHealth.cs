/*
 * Draws a health bar as a LineRenderer whose length and colour follow progress, with a border
 * frame instantiated as a child in Awake. Update hides the bar once health is high and its time
 * has passed, and keeps it unrotated.
 */
using UnityEngine;

public class ProgressBarHealth : MonoBehaviour {


	public GameObject ProgressBarHealthBorderPrefab;	// 虽然是进度条的边框，但是图像是原始大小，实际长度需要计算
	private GameObject progressBarHealthBorder;	// 边框实例
	private LineRenderer lineRender;
	public float progress;
	public float time;

	// Use this for initialization
	void Awake () {
		progress = 1.0f;

		lineRender = gameObject.GetComponent<LineRenderer> ();

		// 初始化进度条边框
		progressBarHealthBorder = Instantiate (ProgressBarHealthBorderPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		progressBarHealthBorder.transform.parent = transform;
		progressBarHealthBorder.transform.localPosition = new Vector3(-0.05f, 0, 0.1f);
	}
	
	// 1. 使用prefab生成对象
	// 用来呈现进度条背景和血条，在LineRender中(3d物体，需要Z坐标，注意sprite的z也有差别)
	public void ShowProgress(){
		// The bar's second point sits at 2.5 × progress along x: progress 0.5 gives length 1.25
		// and falls in the orange band, 0.3 up to 0.6.
		if (gameObject.active && lineRender != null) {
			// 逐渐减少血值=新坐标，长度
			lineRender.SetPosition(1, new Vector3(2.5f * progress, 0, 0));	// 敌人位置基于敌人父对象的位置，一定是(0,0)
			// 3种颜色：绿>橙>红
			if (progress <= 1.0f && progress >= 0.6f){
				lineRender.SetColors(Color.green, Color.green);
			}
			if (progress < 0.6f && progress >= 0.3f){
				lineRender.SetColors(new Color(1, 0.7f, 0), new Color(1, 0.7f, 0));
			}
			if (progress < 0.3f){
					lineRender.SetColors(Color.red, Color.red);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (gameObject.active) {
			// time is compared with Time.time, so it holds an absolute deadline; below 0.6 the bar
			// stays visible.
			if (progress <= 1.0f && progress >= 0.6f && Time.time > time){
				gameObject.SetActiveRecursively(false);
			}
			transform.rotation = Quaternion.identity;
			progressBarHealthBorder.transform.rotation = Quaternion.identity;
		}
	}
}
