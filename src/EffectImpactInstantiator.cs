using UnityEngine;

/// <summary>
/// A projectile that spawns the impact effect for its LOD where it first collides, then destroys
/// itself.
/// </summary>
public class EffectImpactInstantiator : MonoBehaviour
{
	public EffectInstantInstantiator _impactEffectLowLOD;
	public EffectInstantInstantiator _impactEffectMediumLOD;
	public EffectInstantInstantiator _impactEffectHighLOD;

	private Effect.EFFECT_LOD _effectLODSetting;

	public void Init(Effect.EFFECT_LOD lod)
	{
		_effectLODSetting = lod;
	}

	private void OnCollisionEnter(Collision collision)
	{
		EffectInstantInstantiator impactEffect = _effectLODSetting == Effect.EFFECT_LOD.LOW ? _impactEffectLowLOD :
			(_effectLODSetting == Effect.EFFECT_LOD.MEDIUM ? _impactEffectMediumLOD : _impactEffectHighLOD);

		if(impactEffect != null)
		{
			EffectInstantInstantiator newEffect = Instantiate(impactEffect, transform.position, Quaternion.identity) as EffectInstantInstantiator;
			if(newEffect != null)
			{
				newEffect.Init(_effectLODSetting);
			}
		}

		Destroy(gameObject);
	}
}
