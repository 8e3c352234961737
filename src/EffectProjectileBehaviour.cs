/*
 * Charges and fires projectiles. StartEffect aims the object and starts a coroutine that raises
 * the launch force each frame from _projectionForceMin toward _projectionForceMax. The coroutine
 * fires when the maximum is reached or when StopEffect ends the charge early. Firing instantiates
 * every prefab in the array for the current LOD. That LOD is copied at Init and kept in step
 * through the LOD_SETTING_CHANGED event until OnDisable unregisters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectProjectileBehaviour : MonoBehaviour 
{
	public float _projectionForceMin;
	public float _projectionForceMax;
	public float _projectionForceIncrements;

	private float _projectionForceCurrent;	

	public EffectImpactInstantiator[] _projectileLowLOD;
	public EffectImpactInstantiator[] _projectileMediumLOD;
	public EffectImpactInstantiator[] _projectileHighLOD;

	public bool _active = false;

	public Vector3 _effectDirection;

	public Effect.EFFECT_LOD _effectLODSetting = Effect.EFFECT_LOD.HIGH;

	void Start() 
	{
		EventManager.Instance.RegisterCallback(EventManager.EventID.LOD_SETTING_CHANGED, HandleLODChange);
		Init();
	}

	private void Init()
	{
		if(EffectManager.Instance != null)
		{
			_effectLODSetting = EffectManager.Instance._globalEffectLOD;
		}
		
		_effectDirection = transform.forward;
	}

	private void HandleLODChange(EventManager.EventID eventID)
	{
		if(eventID == EventManager.EventID.LOD_SETTING_CHANGED)
		{
			_effectLODSetting = EffectManager.Instance._globalEffectLOD;
		}
	}

	public void StartEffect()
	{
		StartEffect(transform.forward);
	}

	public void StartEffect(Vector3 direction)
	{
		_effectDirection = direction;

		StartCoroutine(ActionEffect());
	}

	public void StopEffect()
	{
		_active = false;
	}

	private IEnumerator ActionEffect()
	{
		_active = true;

		_projectionForceCurrent = _projectionForceMin;

		transform.rotation = Quaternion.LookRotation(_effectDirection, Vector3.up);

		while(_active)
		{
			// Only eases toward _effectDirection while the shared InputManager hit has a collider;
			// otherwise the aim stays where it is.
			if(InputManager.s_hitInfo.collider != null)
			{
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(_effectDirection, Vector3.up), 0.5f);
			}

			// Grows by _projectionForceIncrements per second and is clamped: with min 10, max 30
			// and increments 20 the cap is reached after one second of charging.
			_projectionForceCurrent = Mathf.Clamp(_projectionForceCurrent += Time.deltaTime * _projectionForceIncrements, _projectionForceMin, _projectionForceMax);

			// Reaching the cap fires at once and ends the coroutine, so the fire after the loop is
			// skipped.
			if(_projectionForceCurrent >= _projectionForceMax)
			{
				_active = false;
				FireProjectile(_projectionForceCurrent);
				yield break;
			}

			yield return null;
		}

		// Reached when StopEffect cleared _active early; fires with the force charged so far.
		FireProjectile(_projectionForceCurrent);
	}

	private void FireProjectile(float projectileForce)
	{	
		// Each prefab in the chosen array starts at this object's position and rotation.
		// VelocityChange adds forward * force as speed regardless of mass, and Init passes the LOD
		// on to the new projectile.
		switch(_effectLODSetting)
		{
			case Effect.EFFECT_LOD.LOW:
				for(int i = 0; i < _projectileLowLOD.Length; i++)
				{
					EffectImpactInstantiator newProjectile = (EffectImpactInstantiator)Instantiate(_projectileLowLOD[i], transform.position, transform.rotation);	
					newProjectile.rigidbody.AddForce(transform.forward * projectileForce, ForceMode.VelocityChange);
					newProjectile.Init(_effectLODSetting);
				}
				break;
			case Effect.EFFECT_LOD.MEDIUM:
				for(int i = 0; i < _projectileMediumLOD.Length; i++)
				{
					EffectImpactInstantiator newProjectile = (EffectImpactInstantiator)Instantiate(_projectileMediumLOD[i], transform.position, transform.rotation);	
					newProjectile.rigidbody.AddForce(transform.forward * projectileForce, ForceMode.VelocityChange);
					newProjectile.Init(_effectLODSetting);
				}
				break;
			case Effect.EFFECT_LOD.HIGH:
				for(int i = 0; i < _projectileHighLOD.Length; i++)
				{
					EffectImpactInstantiator newProjectile = (EffectImpactInstantiator)Instantiate(_projectileHighLOD[i], transform.position, transform.rotation);	
					newProjectile.rigidbody.AddForce(transform.forward * projectileForce, ForceMode.VelocityChange);
					newProjectile.Init(_effectLODSetting);
				}
				break;
		}
	}

	private void OnDisable()
	{
		// Guarded by Application.isPlaying, so being disabled outside play mode does not touch
		// EventManager.Instance.
		if(Application.isPlaying)
		{
			EventManager.Instance.UnregisterCallback(EventManager.EventID.LOD_SETTING_CHANGED, HandleLODChange);
		}
	}

	private float GetProjectileVelocityMod()
	{
		return Random.Range(_projectionForceMin, _projectionForceMin + _projectionForceIncrements);
	}
}
