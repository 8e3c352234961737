using UnityEngine;

/// <summary>
/// Holds the global effect LOD and announces changes to it through the EventManager.
/// </summary>
public class EffectManager : MonoBehaviour
{
	public static EffectManager Instance;

	public Effect.EFFECT_LOD _globalEffectLOD;

	private void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(this);
		}
	}

	public void AdjustLOD(Effect.EFFECT_LOD lod)
	{
		_globalEffectLOD = lod;

		if(EventManager.Instance != null)
		{
			EventManager.Instance.PostEvent(EventManager.EventID.LOD_SETTING_CHANGED);
		}
	}
}
