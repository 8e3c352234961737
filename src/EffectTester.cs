/*
 * Runs the demo scene. Keys 1 to 4 swap the shown effect prefab, and L, M and H set the global
 * effect LOD through EffectManager. Each frame the main camera eases toward a zoom and look-at
 * target chosen by the current index. _testEffects, _effectZoomLevels and _effectLookAtObjects are
 * indexed in parallel by _index. The LOD and effect names are kept in fields so both the TextMesh
 * labels and OnGUI can show them.
 */
using UnityEngine;

public class EffectTester : MonoBehaviour 
{
	public Transform[] _testEffects;
	public float[] _effectZoomLevels;
	public Transform[] _effectLookAtObjects;
	
	private Transform _currentEffect;
	
	private float _camChangeSpeed = 10.0f;
	private float _camDistance;
	private Vector3 _camDirection;
	private int _index;
	
	public TextMesh _effectName;
	public TextMesh _effectLOD;
	private string _effectNameText = string.Empty;
	private string _effectLODText = "Current LOD = Low";

	void Start() 
	{
		// Forces the first effect to zoom factor 1, so it is viewed from the camera's starting
		// distance.
		_effectZoomLevels[0] = 1;			
		// Distance and direction from the tester to the camera at start; Update scales this
		// distance by each effect's zoom level.
		_camDistance = (Camera.mainCamera.transform.position - transform.position).magnitude;
		_camDirection = (Camera.mainCamera.transform.position - transform.position).normalized;
		// Registered before the first SetLODText so later LOD changes also refresh the label.
		RegisterLODInterest();		
		SpawnTestEffect(0);
		SetLODText();
	}

	public void RegisterLODInterest()
	{
		if(EventManager.Instance != null)
		{
			EventManager.Instance.RegisterCallback(EventManager.EventID.LOD_SETTING_CHANGED, HandleLODChange);
		}
	}

	private void HandleLODChange(EventManager.EventID eventID)
	{			
		if(eventID == EventManager.EventID.LOD_SETTING_CHANGED)
		{
			SetLODText();
		}
	}

	private void SetLODText()
	{
		// Without both the manager and the label, _effectLODText keeps its last value, which
		// starts as Low, and OnGUI shows that.
		if(EffectManager.Instance != null && _effectLOD != null)
		{
			switch(EffectManager.Instance._globalEffectLOD)
			{
			case Effect.EFFECT_LOD.LOW:
				_effectLOD.text = _effectLODText = "Current LOD = Low";
				break;
			case Effect.EFFECT_LOD.MEDIUM:
				_effectLOD.text = _effectLODText = "Current LOD = Medium";
				break;
			case Effect.EFFECT_LOD.HIGH:
				_effectLOD.text = _effectLODText = "Current LOD = High";
				break;
			}
		}
	}
	
	private void Update() 
	{
		// Each key replaces the current effect with prefab 0 to 3, which also indexes the zoom and
		// look-at arrays, so all three need entries for every index used.
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			SpawnTestEffect(0);
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			SpawnTestEffect(1);
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			SpawnTestEffect(2);
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			SpawnTestEffect(3);
		}
		
		if(EffectManager.Instance != null)
		{	
			if(Input.GetKeyDown(KeyCode.L))
			{
				EffectManager.Instance.AdjustLOD(Effect.EFFECT_LOD.LOW);					
			}
			
			if(Input.GetKeyDown(KeyCode.M))
			{
				EffectManager.Instance.AdjustLOD(Effect.EFFECT_LOD.MEDIUM);
			}
			
			if(Input.GetKeyDown(KeyCode.H))
			{
				EffectManager.Instance.AdjustLOD(Effect.EFFECT_LOD.HIGH);
			}
		}
		
		// The target lies from the tester along the stored direction, at the distance times the zoom
		// factor, so zoom 0.5 moves the camera to half the starting distance.
		Camera.mainCamera.transform.position = Vector3.Lerp(Camera.mainCamera.transform.position, 
			transform.position + _camDirection * (_camDistance * _effectZoomLevels[_index]), 0.25f * Time.deltaTime * _camChangeSpeed);
		
		// The lerp factor is 0.25 * deltaTime * 10, about 0.04 per frame at 60 fps, so the camera
		// closes a fraction of the remaining gap each frame.
		Camera.mainCamera.transform.rotation = Quaternion.Lerp(Camera.mainCamera.transform.rotation, 
			Quaternion.LookRotation(_effectLookAtObjects[_index].position - Camera.mainCamera.transform.position), 0.25f * Time.deltaTime * _camChangeSpeed);
	}
	
	private void OnGUI()
	{
		// Buttons serve as labels here; their click results are ignored.
		GUILayout.Button(new GUIContent("Keys L, M and H change the level of detail (LOD)"));
		GUILayout.Button(new GUIContent("Keys 1, 2, 3 and 4 change the demonstration effect."));

		GUILayout.Space(10);

		GUILayout.Button(new GUIContent(_effectLODText));
		GUILayout.Button(new GUIContent(_effectNameText));

		GUILayout.Space(10);
				
		// Extra usage hints per demo index; any other index shows none.
		switch(_index)
		{
		case 0:
			GUILayout.Button(new GUIContent("Single Left Mouse Click Activates Effect"));
			break;
		case 1:
			GUILayout.Button(new GUIContent("Single Left Mouse Click Activates Effect"));
			GUILayout.Button(new GUIContent("Hold Left Mouse To Draw Fire"));
			break;
		case 2:
			GUILayout.Button(new GUIContent("Single Left Mouse Click Activates Effect"));
			GUILayout.Button(new GUIContent("Hold Left Mouse To Increase Projectile Speed"));
			break;
		case 3:
			GUILayout.Button(new GUIContent("Single Left Mouse Click Activates Effect"));
			GUILayout.Button(new GUIContent("Hold Left Mouse To Continually Create Effect"));
			break;
		}
	}

	private void SpawnTestEffect(int index)
	{
		if(_currentEffect != null)
		{
			// The previous effect is destroyed before the next is spawned, so only one demo exists
			// at a time.
			Destroy(_currentEffect.gameObject);
		}

		_index = index;
		_currentEffect = (Transform)Instantiate(_testEffects[_index], transform.position, Quaternion.identity);

		if(_effectName != null)
		{
			// Unity names clones "Name(Clone)", so the text before the first '(' is the prefab
			// name.
			string[] splitName = _currentEffect.name.Split('(');
			_effectName.text = _effectNameText = "Current Effect = " + splitName[0];
		}
	}	
}
