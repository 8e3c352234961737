/*
 * Emits particles at a changing set of world points, each with its own lifetime. AddEmissionPoint
 * queues a point and starts the ActionEffect coroutine if none is running. Each frame every
 * emitter fires its whole-number share at every point, then lifetimes count down unless _timeless
 * is set. When no points remain, the effect stops its audio and can detach its children and
 * destroy itself. An optional timeout destroys an object that never receives a point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectTrackerBehaviour : EffectBase
{
	private List<Effect.Info> _effectInfos;	
	/// <summary>
	/// Pairs of position and remaining lifetime in seconds.
	/// </summary>
	private List<KeyValuePair<Vector3, float>> _emitterPositions = new List<KeyValuePair<Vector3, float>>();	

	/// <summary>
	/// Only values above zero start the timeout coroutine.
	/// </summary>
	public float _timeOut = -1;	

	public float _emissionDuration;
	public bool _timeless;
	public float _emissionNoise;
	
	public bool _destroyWhenFinsihed;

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

		SpawnEffectEmitters();
		SetupEmitterValues();

		if(_timeOut > 0)
		{
			StartCoroutine(CheckForTimeout());
		}
	}

	private void SetupEmitterValues()
	{
		_effectInfos = new List<Effect.Info>();

		foreach(ParticleEmitter emitter in _currentEmitters)
		{
			// The velocity range is local plus world velocity ± rndVelocity per axis: local
			// (0,1,0) with rndVelocity (0.5,0,0) gives (-0.5,1,0) to (0.5,1,0).
			Vector3 minVel = emitter.localVelocity + emitter.worldVelocity + 
				new Vector3(-emitter.rndVelocity.x, -emitter.rndVelocity.y, -emitter.rndVelocity.z);
			
			Vector3 maxVel = emitter.localVelocity + emitter.worldVelocity + 
				new Vector3(emitter.rndVelocity.x, emitter.rndVelocity.y, emitter.rndVelocity.z);

			_effectInfos.Add(new Effect.Info(emitter.minEmission, emitter.maxEmission, 
				emitter, minVel, maxVel));
		}
	}

	public void AddEmissionPoint(Vector3 position)
	{
		// Lifetime is random between _emissionDuration and that value plus _emissionNoise.
		AddEmissionPoint(position, Random.Range(_emissionDuration, _emissionDuration + _emissionNoise));
	}

	public void AddEmissionPoint(Vector3 position, float lifeTime)
	{
		_emitterPositions.Add(new KeyValuePair<Vector3, float>(position, lifeTime));

		// Points added while running join the loop already in progress instead of starting
		// another.
		if(!_active)
		{
			StartCoroutine(ActionEffect());
		}
	}

	private IEnumerator CheckForTimeout()
	{
		float currentTime = 0;
		
		// Counts only while no emission has started; once a point arrives the loop ends and the
		// object is kept.
		while(!_active)
		{
			currentTime += Time.deltaTime;
			yield return null;

			if(currentTime >= _timeOut)
			{
				Destroy(gameObject);
			}
		}
	}

	private IEnumerator ActionEffect()
	{
		_active = true;
		StartAudioEffects();
		while(_emitterPositions.Count > 0)
		{	
			for(int i = 0; i < _emitterPositions.Count; i++)
			{						
				for(int j = 0; j < _effectInfos.Count; j++)
				{					
					float toEmit = _effectInfos[j]._numToEmitThisFrame;
					
					while(toEmit > 1)
					{
						toEmit--;
						
						_effectInfos[j]._emitter.Emit(_emitterPositions[i].Key, _effectInfos[j]._velocity,
						_effectInfos[j]._size, _effectInfos[j]._energy, _effectInfos[j]._color, 
						Random.Range(0f, 360f), Random.Range(5f, 25f)); // Random rotation & random angular velocity
					}
					_effectInfos[j]._carryOver = toEmit;
				}
			}

			yield return null;

			// Culled after the frame's emission, so every point emits at least once; timeless
			// points never expire and keep the loop running.
			if(!_timeless)
			{
				CullEmitterPositions();
			}
		}

		_active = false;
		StopAmbientAudio(true);

		if(_destroyWhenFinsihed)
		{
			// Walks the transforms from last to first, enabling particle autodestruct and
			// unparenting them, so their particles can play out after this object is destroyed.
			Transform[] children = transform.GetComponentsInChildren<Transform>();
			for (int i = children.Length - 1; i >= 0; i--)
			{
				children[i].GetComponent<ParticleAnimator>().autodestruct = true;
				children[i].parent = null;
			}
			
			Destroy(gameObject);
		}
	}

	private void CullEmitterPositions()
	{
		// Runs backwards so RemoveAt does not skip entries. A 0.5 s lifetime lasts about 30 frames
		// at 60 fps.
		for(int i = _emitterPositions.Count - 1; i >= 0; i--)
		{
			KeyValuePair<Vector3, float> entry = _emitterPositions[i];
			Vector3 key = entry.Key;
			float value = entry.Value;
			value -= Time.deltaTime;

			if(value <= 0)
			{
				_emitterPositions.RemoveAt(i);
			}
			else
			{
				// KeyValuePair cannot be changed in place, so each surviving entry is replaced
				// with a new pair.
				_emitterPositions[i] = new KeyValuePair<Vector3, float>(key, value);
			}
		}
	}
}
