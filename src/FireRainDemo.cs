/*
 * Starts the attached rain effect on each mouse-down event. It uses this object's position when
 * the shared input hit has no collider, and otherwise the hit point minus this object's position.
 */
using UnityEngine;

public class FireRainDemo : MonoBehaviour 
{
	private EffectRainBehaviour _effectBehaviour;

	private void Start() 
	{		
		EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_DOWN, HandleMouseDownCallback);	
	}

	private void HandleMouseDownCallback(EventManager.EventID eventID)
	{
		_effectBehaviour = GetComponent<EffectRainBehaviour>();

		if(InputManager.s_hitInfo.collider == null)
		{
			_effectBehaviour.StartEffect();
		}
		else
		{
			_effectBehaviour.StartEffect(InputManager.s_hitInfo.point - transform.position);
		}
	}

	private void OnDisable()
	{
		if(Application.isPlaying)
		{
			// Only in play mode, matching the registration made in Start.
			EventManager.Instance.UnregisterCallback(EventManager.EventID.MOUSE_DOWN, HandleMouseDownCallback);
		}
	}
}
