// Stand-in for the Unity engine (UnityEngine): audio and the legacy particle system. Unity itself
// cannot run here; sounds play for their clip's length of game time and are printed, particles
// are emitted, move, age by their energy and die.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        // The host makes the clips (there is no sound data, only a name and a length).
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioListener : Behaviour
    {
        public override string Describe() => enabled ? "listener on" : "listener off";
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        float startedAt = -1, stopsAt = -1;

        public bool isPlaying => startedAt >= 0 && (loop || Time.time < stopsAt);

        public void Play()
        {
            if (clip == null) return;
            startedAt = Time.time;
            stopsAt = startedAt + clip.length;
            Host.Print("sound: " + clip.name + " (" + name + ")");
        }

        public void Stop() => startedAt = -1;

        internal override Component CloneComponent()
        {
            var c = (AudioSource)base.CloneComponent();
            c.startedAt = -1;
            return c;
        }

        public override string Describe() => "audio " + (clip == null ? "none" : clip.name) + (isPlaying ? " playing" : "");
    }

    public struct Particle
    {
        public Vector3 position, velocity;
        public float energy, size;
        public Color color;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        public float minSize = 0.1f, maxSize = 0.1f;
        public float minEnergy = 3f, maxEnergy = 3f;
        public float minEmission = 50f, maxEmission = 50f;
        public Vector3 localVelocity, worldVelocity, rndVelocity;
        List<Particle> live = new List<Particle>();
        float carry;
        internal bool hadParticles;

        public int particleCount => live.Count;
        public Particle[] particles => live.ToArray();

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Vector3 rnd = new Vector3(Random.Range(-rndVelocity.x, rndVelocity.x), Random.Range(-rndVelocity.y, rndVelocity.y),
                    Random.Range(-rndVelocity.z, rndVelocity.z));
                Emit(transform.position, transform.rotation * localVelocity + worldVelocity + rnd, Random.Range(minSize, maxSize),
                    Random.Range(minEnergy, maxEnergy), Color.white, 0f, 0f);
            }
        }

        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
        {
            live.Add(new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color });
            hadParticles = true;
        }

        // Each frame the particles move and lose energy; emit adds particles at the emission rate.
        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            for (int i = live.Count - 1; i >= 0; i--)
            {
                Particle p = live[i];
                p.energy -= dt;
                p.position += p.velocity * dt;
                if (p.energy <= 0) live.RemoveAt(i); else live[i] = p;
            }
            if (emit)
            {
                carry += Random.Range(minEmission, maxEmission) * dt;
                int count = (int)carry;
                carry -= count;
                Emit(count);
            }
        }

        internal override Component CloneComponent()
        {
            var c = (ParticleEmitter)base.CloneComponent();
            c.live = new List<Particle>();
            c.hadParticles = false;
            return c;
        }

        public override string Describe() => "particles " + live.Count + (emit ? " emitting" : "");
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct;

        // With autodestruct, the object goes once its emitter has had particles and has none left.
        internal override void EngineUpdate()
        {
            ParticleEmitter emitter = GetComponent<ParticleEmitter>();
            if (autodestruct && emitter != null && emitter.hadParticles && emitter.particleCount == 0) Destroy(gameObject);
        }
    }
}
