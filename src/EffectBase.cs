using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for the scripted effects: spawns the emitter prefabs for the current LOD as children,
/// follows global LOD changes and plays the activation and ambient sounds.
/// </summary>
public abstract class EffectBase : MonoBehaviour
{
	public bool _active;

	public Effect.EFFECT_LOD _effectLODSetting;

	public ParticleEmitter[] _emittersLowLOD;
	public ParticleEmitter[] _emittersMediumLOD;
	public ParticleEmitter[] _emittersHighLOD;

	protected List<ParticleEmitter> _currentEmitters = new List<ParticleEmitter>();

	public AudioClip _activationAudioClip;
	public AudioClip _ambientAudioClip;

	public AudioSource _activationAudioSource;
	public AudioSource _ambientAudioSource;

	public float _activateToAmbientDelay;

	protected abstract void Init();

	protected void SpawnEffectEmitters()
	{
		foreach(ParticleEmitter emitter in _currentEmitters)
		{
			if(emitter != null)
			{
				Destroy(emitter.gameObject);
			}
		}
		_currentEmitters.Clear();

		ParticleEmitter[] prefabs = _effectLODSetting == Effect.EFFECT_LOD.LOW ? _emittersLowLOD :
			(_effectLODSetting == Effect.EFFECT_LOD.MEDIUM ? _emittersMediumLOD : _emittersHighLOD);

		if(prefabs == null)
		{
			return;
		}

		foreach(ParticleEmitter prefab in prefabs)
		{
			ParticleEmitter newEmitter = prefab != null ? Instantiate(prefab, transform.position, transform.rotation) as ParticleEmitter : null;
			if(newEmitter != null)
			{
				newEmitter.transform.parent = transform;
				_currentEmitters.Add(newEmitter);
			}
		}
	}

	protected void RegisterLODInterest()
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
			if(EffectManager.Instance != null)
			{
				_effectLODSetting = EffectManager.Instance._globalEffectLOD;
			}

			// Init spawns the emitters again, so the old LOD's emitters are swapped for the new ones.
			Init();
		}
	}

	private void OnDisable()
	{
		if(Application.isPlaying && EventManager.Instance != null)
		{
			EventManager.Instance.UnregisterCallback(EventManager.EventID.LOD_SETTING_CHANGED, HandleLODChange);
		}
	}

	protected void SetupAudioSources()
	{
		if(_activationAudioClip != null)
		{
			_activationAudioSource = gameObject.AddComponent<AudioSource>();
			_activationAudioSource.clip = _activationAudioClip;
		}

		if(_ambientAudioClip != null)
		{
			_ambientAudioSource = gameObject.AddComponent<AudioSource>();
			_ambientAudioSource.clip = _ambientAudioClip;
			_ambientAudioSource.loop = true;
		}
	}

	protected void StartAudioEffects()
	{
		StartCoroutine(ActionAudio());
	}

	protected virtual IEnumerator ActionAudio()
	{
		// Both helpers skip a missing source, so an effect without clips only waits here.
		StartActivateAudio();
		yield return new WaitForSeconds(_activateToAmbientDelay);
		StartAmbientAudio();
	}

	public void StartActivateAudio()
	{
		if(_activationAudioSource != null)
		{
			_activationAudioSource.Play();
		}
	}

	protected void StartAmbientAudio()
	{
		// A loop that is already playing carries on rather than restarting from the top.
		if(_ambientAudioSource != null && !_ambientAudioSource.isPlaying)
		{
			_ambientAudioSource.Play();
		}
	}

	protected void StopAmbientAudio(bool stop)
	{
		// A restart passes false to keep a running loop going; the stop paths pass true.
		if(stop && _ambientAudioSource != null)
		{
			_ambientAudioSource.Stop();
		}
	}
}
