using UnityEngine;

/// <summary>
/// Shared effect types: the LOD levels, per-emitter emission values, a triangle wave and a random
/// point helper.
/// </summary>
public class Effect
{
	public enum EFFECT_LOD { LOW, MEDIUM, HIGH }

	/// <summary>
	/// Emission values for one emitter; the random ones are drawn again on every read.
	/// </summary>
	public class Info
	{
		public ParticleEmitter _emitter;
		public float _carryOver;

		private float _minEmission, _maxEmission;
		private bool _hasVelocityRange;
		private Vector3 _minVelocity, _maxVelocity;
		private Color _infoColor;

		public Info(float minEmission, float maxEmission, ParticleEmitter emitter, Color color)
		{
			_minEmission = minEmission;
			_maxEmission = maxEmission;
			_emitter = emitter;
			_infoColor = color;
		}

		public Info(float minEmission, float maxEmission, ParticleEmitter emitter, Vector3 minVelocity, Vector3 maxVelocity, Color color)
			: this(minEmission, maxEmission, emitter, color)
		{
			_hasVelocityRange = true;
			_minVelocity = minVelocity;
			_maxVelocity = maxVelocity;
		}

		public Info(float minEmission, float maxEmission, ParticleEmitter emitter, Vector3 minVelocity, Vector3 maxVelocity)
			: this(minEmission, maxEmission, emitter, minVelocity, maxVelocity, Color.white)
		{
		}

		public float _numToEmitThisFrame { get { return Random.Range(_minEmission, _maxEmission) * Time.deltaTime + _carryOver; } }
		public float _size { get { return Random.Range(_emitter.minSize, _emitter.maxSize); } }
		public float _energy { get { return Random.Range(_emitter.minEnergy, _emitter.maxEnergy); } }
		public Color _color { get { return _infoColor; } }

		public Vector3 _velocity
		{
			get
			{
				if(!_hasVelocityRange)
				{
					return _emitter.localVelocity;
				}

				return new Vector3(Random.Range(_minVelocity.x, _maxVelocity.x),
					Random.Range(_minVelocity.y, _maxVelocity.y), Random.Range(_minVelocity.z, _maxVelocity.z));
			}
		}
	}

	/// <summary>
	/// Triangle wave from min to max and back, moving (max - min) / steps per call.
	/// </summary>
	public class EffectWave
	{
		private float _min, _max;
		private int _steps, _stepIndex;

		public EffectWave(float min, float max, int steps)
		{
			_min = min;
			_max = max;
			_steps = steps;
		}

		public float _waveValue
		{
			get
			{
				// The value comes from a step count rather than a running sum, so it lands exactly
				// on min and max without drift.
				int position = _stepIndex <= _steps ? _stepIndex : 2 * _steps - _stepIndex;
				return _steps > 0 ? _min + (_max - _min) * position / _steps : _min;
			}
		}

		public float GetNextOscillation()
		{
			if(_steps > 0)
			{
				_stepIndex = (_stepIndex + 1) % (2 * _steps);
			}
			return _waveValue;
		}
	}

	public static Vector3 GetRandomPointInCircle(Vector3 centre, float radius)
	{
		// The square root keeps points uniform over the area instead of bunching at the centre.
		float distance = radius * Mathf.Sqrt(Random.Range(0f, 1f));
		float angle = Random.Range(0f, 2f * Mathf.PI);

		return new Vector3(centre.x + Mathf.Cos(angle) * distance, centre.y, centre.z + Mathf.Sin(angle) * distance);
	}
}
