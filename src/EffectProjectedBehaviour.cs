/*
 * Drives a directional particle spray. Init copies the global effect LOD, spawns the emitters and
 * picks the per-LOD wave flags and position offsets. StartEffect then aims the object and runs a
 * per-frame coroutine that emits particles until StopEffect clears _active. Each frame the object
 * turns toward _effectDirection, and each emitter fires its whole-number share of particles
 * forward at a random speed. Emitters flagged in _useWave also get a sideways push from a shared
 * wave value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectProjectedBehaviour : EffectBase
{
	// Offsets are given in three different LODs so that there is a manual check here when the user change's the general
	// effect LOD setting. Unity has no way to handle how many particles are spawned from scripted emitters, so all additional
	// LOD control must happen here.

	public bool[] _useWaveLowLOD;
	public bool[] _useWaveMediumLOD;
	public bool[] _useWaveHighLOD;

	/// <summary>
	/// Points at the low, medium or high array chosen in Init; entry i applies to the emitter at
	/// index i of _effectInfos.
	/// </summary>
	private bool[] _useWave;

	public Vector2[] _posOffsetsLowLOD;
	public Vector2[] _posOffsetsMediumLOD;
	public Vector2[] _posOffsetsHighLOD;

	private Vector2[] _posOffsets;

	private List<Effect.Info> _effectInfos;	

	public float _projectionForce;	
	public float _projectionForceNoise;

	private Effect.EffectWave _effectWave;

	public Vector3 _effectDirection;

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

		_effectDirection = transform.forward;

		SpawnEffectEmitters();	
		SetupEmitterValues();

		switch(_effectLODSetting)
		{
			case Effect.EFFECT_LOD.LOW:
				_useWave = _useWaveLowLOD;	
				_posOffsets = _posOffsetsLowLOD;
				break;
			case Effect.EFFECT_LOD.MEDIUM:
				_useWave = _useWaveMediumLOD;
				_posOffsets = _posOffsetsMediumLOD;
				break;
			case Effect.EFFECT_LOD.HIGH:
				_useWave = _useWaveHighLOD;
				_posOffsets = _posOffsetsHighLOD;
				break;
		}
	}

	private void SetupEmitterValues()
	{
		_effectInfos = new List<Effect.Info>();

		// One Info per spawned emitter, in _currentEmitters order, which is the order the LOD
		// arrays line up with.
		foreach(ParticleEmitter emitter in _currentEmitters)
		{
			_effectInfos.Add(new Effect.Info(emitter.minEmission, emitter.maxEmission, emitter, Color.grey));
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
		StopAmbientAudio(false);
		StartAudioEffects();
	}

	public void StopEffect()
	{
		StopAmbientAudio(true);
		_active = false;
	}

	protected override IEnumerator ActionAudio()
	{
		if(_activationAudioSource != null)
		{
			StartActivateAudio();
		}
		
		yield return new WaitForSeconds(_activateToAmbientDelay);

		// If StopEffect ran during the delay, the ambient sound is never started.
		if(!_active)
		{
			yield break;
		}
		
		if(_ambientAudioSource != null)
		{
			StartAmbientAudio();
		}
	}

	private IEnumerator ActionEffect()
	{
		_active = true;

		// Snaps to the requested direction first so the per-frame easing below starts from it.
		transform.rotation = Quaternion.LookRotation(_effectDirection, Vector3.up);

		_effectWave = new Effect.EffectWave(-1, 1, 25);

		while(_active)
		{
			// Eases 10% of the remaining turn each frame, so later changes to _effectDirection
			// swing the spray smoothly.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(_effectDirection, Vector3.up), 0.1f);
			
			for(int i = 0; i < _effectInfos.Count; i++)
			{
				float toEmit = _effectInfos[i]._numToEmitThisFrame;
				
				// Emits while more than one remains and keeps the rest: 3.4 gives three particles
				// with 0.4 left, 3.0 gives two with 1.0 left, and anything up to 1 emits nothing.
				while(toEmit > 1)
				{
					toEmit--;

					// Forward speed is rolled per particle; the sideways wave term is added only
					// when i is inside _useWave and flagged, so a shorter array leaves later
					// emitters unwaved.
					_effectInfos[i]._emitter.Emit(GetPositionOffset(i),
						transform.forward * GetEmitterVelocityMod() +
						((i < _useWave.Length && _useWave[i] ? transform.right * _effectWave._waveValue : Vector3.zero)),
						_effectInfos[i]._size, _effectInfos[i]._energy, _effectInfos[i]._color, 
						Random.Range(0f, 360f), Random.Range(5f, 25f)); // Random rotation & random angular velocity
				}
				_effectInfos[i]._carryOver = toEmit;
			}

			// Advanced once per frame after all emitters, so every waved emitter in a frame shares
			// the same value.
			_effectWave.GetNextOscillation();

			yield return null;
		}

		// Reached once _active is cleared; calling StopEffect here stops the ambient audio.
		StopEffect();
	}

	private Vector3 GetPositionOffset(int index)
	{
		// Emitters with no offset entry emit from the centre; otherwise the point is jittered
		// within ±x along right and ±y along up, e.g. (2, 0.5) spreads particles over a 4 by 1
		// rectangle.
		if(index >= _posOffsets.Length)
		{
			return transform.position;
		}

		return transform.position + 

			transform.right * Random.Range(-_posOffsets[index].x, _posOffsets[index].x) +
			transform.up * Random.Range(-_posOffsets[index].y, _posOffsets[index].y);
	}

	private float GetEmitterVelocityMod()
	{
		// Uniform between the base force and base plus noise, e.g. 10 and 3 give 10 to 13.
		return Random.Range(_projectionForce, _projectionForce + _projectionForceNoise);
	}
}
