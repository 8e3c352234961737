using UnityEngine;

[ExecuteInEditMode]
public class PanelAutoResize : MonoBehaviour {
		// Use this for initialization
		public float width;
		public float height;
		public float scalePr;
		public float scale1;
		void Start () {
		}

		// Update is called once per frame
		void Update () {
				width = Screen.width;
				height = Screen.height;
				// Aspect ratio, recomputed every frame even in edit mode; 960 x 640 gives 1.5.
				scalePr = width / height;
		}

}
