using UnityEngine;
using System.Collections;

/// <summary>
/// Emits one burst from every child emitter, sized by LOD, and destroys itself once all of their
/// particles are gone.
/// </summary>
public class EffectInstantInstantiator : MonoBehaviour
{
	public int _burstLowLOD;
	public int _burstMediumLOD;
	public int _burstHighLOD;

	public void Init(Effect.EFFECT_LOD lod)
	{
		int burst = lod == Effect.EFFECT_LOD.LOW ? _burstLowLOD :
			(lod == Effect.EFFECT_LOD.MEDIUM ? _burstMediumLOD : _burstHighLOD);

		ParticleEmitter[] emitters = GetComponentsInChildren<ParticleEmitter>();
		foreach(ParticleEmitter emitter in emitters)
		{
			emitter.Emit(burst);
		}

		StartCoroutine(DestroyWhenFinished(emitters));
	}

	private IEnumerator DestroyWhenFinished(ParticleEmitter[] emitters)
	{
		bool alive = true;

		while(alive)
		{
			yield return null;

			alive = false;
			foreach(ParticleEmitter emitter in emitters)
			{
				alive |= emitter != null && emitter.particleCount > 0;
			}
		}

		Destroy(gameObject);
	}
}
