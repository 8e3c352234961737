/*
 * Rains particles and projectiles over an area around a drop point for a fixed time. Init spawns
 * the emitters, and SetupEmitterValues forces their energy, emission and velocity to the inspector
 * values. StartEffect sets the target position and starts the ActionEffect coroutine and the
 * audio. The coroutine emits streaks from a random point each frame and drops a projectile prefab
 * for the current LOD at random intervals. After a delay it also raycasts down at intervals to
 * spawn impact effects where the rain lands, then ends with StopEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectRainBehaviour : EffectBase
{
	public EffectImpactInstantiator _projectileObjectLowLOD;
	public EffectImpactInstantiator _projectileObjectMediumLOD;
	public EffectImpactInstantiator _projectileObjectHighLOD;

	private List<Effect.Info> _effectInfos;
	public EffectInstantInstantiator[] _impactEffectEmitters;

	public float _effectArea;
	public float _effectDuration;	
	public float _effectStartHeight;
	public float _numRainStreaks;	
	public float _energy;
	public float _impactEffectFrequency;
	public float _impactEffectDelay;
	public float _impactEffectHeightOffset;
	public float _projectileFrequency;
	public float _projectileFrequencyNoise;
	public Vector3 _velocity;

	private RaycastHit _hitInfo;

	private Vector3 _position;
	
	public float _visualsDelay;

	public LayerMask _cullingMask;

	void Start() 
	{
		RegisterLODInterest();
		SetupAudioSources();
		Init();
	}

	protected override void Init()
	{
		if(EffectManager.Instance != null)
		{
			_effectLODSetting = EffectManager.Instance._globalEffectLOD;
		}

		_position = transform.position;

		SpawnEffectEmitters();
		SetupEmitterValues();
	}

	private void SetupEmitterValues()
	{
		_effectInfos = new List<Effect.Info>();

		foreach(ParticleEmitter emitter in _currentEmitters)
		{
			// Min and max are set equal, so every particle gets the same energy and emission rate.
			emitter.maxEnergy = _energy;
			emitter.minEnergy = _energy;

			emitter.maxEmission = _numRainStreaks;
			emitter.minEmission = _numRainStreaks;

			emitter.localVelocity = _velocity;

			// Each Info gets the streak count as both its emission bounds and _velocity as both
			// its velocity bounds.
			_effectInfos.Add(new Effect.Info(_numRainStreaks, _numRainStreaks, emitter, _velocity, _velocity, Color.grey));
		}
	}

	public void StartEffect()
	{
		StartEffect(transform.position);
	}

	public void StartEffect(Vector3 position)
	{
		_position = position;

		StartCoroutine(ActionEffect());
		StartAudioEffects();

	}

	public void StopEffect()
	{
		_active = false;
		StopAmbientAudio(true);
	}

	private IEnumerator ActionEffect()
	{		
		// Rain starts _effectStartHeight above the target position.
		Vector3 dropPos = _position;
		dropPos.y += _effectStartHeight;

		// All timing counts from before the _visualsDelay wait, so the wait uses up part of the
		// duration. Duration 5, impact delay 1 and visuals delay 2 give about 3 seconds of
		// streaks, with impact checks until 6 seconds after start.
		float startTime = Time.time;
		float startFrequencyTime = Time.time;
		float startImpactEffectCheck = Time.time + _impactEffectDelay;

		float projectileTimeCurrent = 0;
		float toEmit = 0;

		// First projectile interval, drawn from [freq, freq + noise] and re-rolled after every
		// spawn attempt.
		float thisProjectileFreq = Random.Range(_projectileFrequency, _projectileFrequency + _projectileFrequencyNoise);

		Vector3 adjustedEmitPos = Vector3.zero;

		yield return new WaitForSeconds(_visualsDelay);

		while((Time.time - startTime) < _effectDuration + _impactEffectDelay)
		{
			if((Time.time - startTime) < _effectDuration)
			{
				// One point per frame, shared by every emitter's streaks.
				adjustedEmitPos = Effect.GetRandomPointInCircle(dropPos, _effectArea);			
				
				for(int i = 0; i < _effectInfos.Count; i++)
				{				
					toEmit = _effectInfos[i]._numToEmitThisFrame;
					
					// Same carry-over rule as the other effects: only whole particles above one
					// are emitted and the remainder is stored.
					while(toEmit > 1)
					{
						toEmit--;
						
						_effectInfos[i]._emitter.Emit(adjustedEmitPos, _effectInfos[i]._velocity,
							_effectInfos[i]._size, _effectInfos[i]._energy, _effectInfos[i]._color, 
							Random.Range(0f, 360f), Random.Range(5f, 25f)); // Random rotation & random angular velocity
					}
					_effectInfos[i]._carryOver = toEmit;
				}
				
				// The timer resets only when a projectile was created, so with no prefab for the
				// current LOD this branch runs every frame while the interval keeps being
				// re-rolled.
				if(projectileTimeCurrent >= thisProjectileFreq)
				{
					EffectImpactInstantiator newProjectile = null;
					
					switch(_effectLODSetting)
					{
					case Effect.EFFECT_LOD.LOW:
						if(_projectileObjectLowLOD != null)
						{
							newProjectile = (EffectImpactInstantiator)Instantiate(_projectileObjectLowLOD, 
								Effect.GetRandomPointInCircle(dropPos, _effectArea), Quaternion.identity);
						}
						break;
					case Effect.EFFECT_LOD.MEDIUM:
						if(_projectileObjectMediumLOD != null)
						{
							newProjectile = (EffectImpactInstantiator)Instantiate(_projectileObjectMediumLOD, 
								Effect.GetRandomPointInCircle(dropPos, _effectArea), Quaternion.identity);
						}
						break;
					case Effect.EFFECT_LOD.HIGH:
						if(_projectileObjectHighLOD != null)
						{
							newProjectile = (EffectImpactInstantiator)Instantiate(_projectileObjectHighLOD, 
								Effect.GetRandomPointInCircle(dropPos, _effectArea), Quaternion.identity);
						}
						break;
					}
					
					if(newProjectile != null)
					{
						// Pushed along this object's down axis at 45 units per second, regardless
						// of mass.
						newProjectile.rigidbody.AddForce(-transform.up * 45, ForceMode.VelocityChange);
						newProjectile.Init(_effectLODSetting);
						projectileTimeCurrent = 0;
					}
					
					thisProjectileFreq = Random.Range(_projectileFrequency, _projectileFrequency + _projectileFrequencyNoise);
				}
				projectileTimeCurrent += Time.deltaTime;
			}

			// Impact checks begin _impactEffectDelay after start and run past the streak duration
			// for that same delay.
			if(Time.time > startImpactEffectCheck && _impactEffectEmitters.Length > 0)
			{
				if((Time.time - startFrequencyTime) > _impactEffectFrequency)
				{
					Ray dropRay = new Ray(Effect.GetRandomPointInCircle(dropPos, _effectArea), -Vector3.up);

					// Casts straight down from a random point in the area, hitting only layers in
					// _cullingMask. Each impact prefab is placed at the hit point, lowered by
					// _impactEffectHeightOffset.
					if(Physics.Raycast(dropRay, out _hitInfo, float.PositiveInfinity, _cullingMask))
					{
						foreach(EffectInstantInstantiator ei in _impactEffectEmitters)
						{
							EffectInstantInstantiator newEffect = (EffectInstantInstantiator)Instantiate(ei,
								_hitInfo.point - Vector3.up * _impactEffectHeightOffset, Quaternion.identity);
							newEffect.Init(_effectLODSetting);
						}
					}

					// The interval timer restarts even on a miss, so a miss still uses up one
					// interval.
					startFrequencyTime = Time.time;
				}
			}

			yield return null;
		}

		StopEffect();
	}
}
