using UnityEngine;

/// <summary>
/// 2D orthoraphic camera for tk2d game
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
class Ortho2dCamera : MonoBehaviour
{
	/// <summary>
	/// If true, automatically set the camera uniformly (1 world unit = 1 screen pixel) when playing the game
	/// This option is useful when you change the resolution (device orientation) of the game
	/// </summary>
	[SerializeField]
	bool autoSetUniform = false;
	
	/// <summary>
	/// If true, the camera is uniform by 1 world unit = 1 screen pixel
	/// Set this property to false if you want to customize your own viewport rect or camera orthographic size
	/// </summary>
	[SerializeField]
	bool uniform = true;
	
	void Awake()
	{
		camera.orthographic = true;
		if (uniform)
		{
			SetUniform();
		}
	}

	void LateUpdate()
	{
		// Re-applied every frame only when both flags are set, which follows resolution or
		// orientation changes.
		if (autoSetUniform && uniform)
		{
			SetUniform();
		}
	}
	
	/// <summary>
	/// Orthographic size is half the view height in world units, so pixelHeight / 2 gives 1 unit
	/// per pixel. A 640-pixel-tall view gets size 320.
	/// </summary>
	void SetUniform()
	{
		float height = camera.pixelHeight / 2.0f;
		if (height != camera.orthographicSize)
		{
			camera.orthographicSize = height;
		}
	}
}
