// The effects pack's demo scene, then the effect rules it rests on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the effects demo: key presses, clicks and drags go through Commands and Input, then
/// particles, names and positions are read back.
/// </summary>
public class EffectsTests : GameTest
{
    /// <summary>
    /// Read on each use, so it shows the label's text after the latest key press.
    /// </summary>
    static string EffectName => Get<TextMesh>("EffectName").text;

    static ParticleEmitter[] EmittersOf(string name) => Find(name).GetComponentsInChildren<ParticleEmitter>();

    /// <summary>
    /// Joins the particles of every emitter under the named object, so at each level of detail the
    /// checks cover all its emitters.
    /// </summary>
    static Particle[] Particles(string name) => EmittersOf(name).SelectMany(e => e.particles).ToArray();

    [Fact]
    public void KeysChangeTheEffectAndTheLevelOfDetailAndTheCameraEasesToEachEffect()
    {
        Load("EffectsDemo");
        Host.Frame();
        Assert.Equal("Current Effect = FireRain", EffectName);
        Assert.Single(EmittersOf("FireRain(Clone)"));

        // One frame after the key, the old effect's object is expected to be destroyed and the new
        // one to be shown in the label.
        Commands.Run("key Alpha2");
        Host.Frame();
        Assert.Null(Find("FireRain(Clone)"));
        Assert.Equal("Current Effect = FireWall", EffectName);

        Commands.Run("key M");
        Assert.Equal("Current LOD = Medium", Get<TextMesh>("EffectLOD").text);
        // Medium detail gives the fire wall two emitters and high gives three; the LOD label is
        // also recorded as a GUI button.
        Assert.Equal(2, EmittersOf("FireWall(Clone)").Length);
        Commands.Run("key H");
        Assert.Equal(3, EmittersOf("FireWall(Clone)").Length);
        Assert.Contains("button \"Current LOD = High\"", GUI.records);

        // Effect 2 is seen from 0.8 of the starting distance (22.83 along (0, 11, -20) from the tester at (0, 1, 0)).
        Host.Frames(300);
        // The length of (0, 11, -20) is the square root of 521, about 22.825, so 0.8 of it puts
        // the target at (0, 9.8, -16); precision 2 allows for the easing still closing in.
        Near(new Vector3(0, 1, 0) + new Vector3(0, 11, -20).normalized * (22.825f * 0.8f), Find("Main Camera").transform.position, 2);
    }

    [Fact]
    public void AClickDropsFireRainAtTheHitPointAndItsProjectilesLand()
    {
        Load("EffectsDemo");
        Press(480, 200, 1);
        // The click's ray hit is read at once after the press, before later input changes it.
        Vector3 hit = InputManager.s_hitInfo.point;
        Host.Frames(20);
        Particle[] rain = Particles("FireRain(Clone)");
        Assert.NotEmpty(rain);
        // Each raindrop must fall within 4 units of the hit point in the x-z plane; the extra 0.01
        // allows for float rounding.
        Assert.All(rain, p => Assert.True(new Vector2(p.position.x - hit.x, p.position.z - hit.z).magnitude <= 4.01f));
        Assert.True(RunUntil(() => Find("Impact(Clone)") != null, 300));
        Assert.Equal(0f, Find("Impact(Clone)").transform.position.y, 3);
        Assert.True(Printed("sound: rain_start"));
    }

    [Fact]
    public void ADragDrawsAFireWallAlongIt()
    {
        Load("EffectsDemo");
        Commands.Run("key Alpha2");
        Host.Frame();
        // The drag runs from screen x 300 to 700, and the wall's particles must reach past -4 and
        // past 4 in world x.
        Commands.Drag(new Vector3(300, 200), new Vector3(700, 200), 20);
        float[] x = Particles("FireWall(Clone)").Select(p => p.position.x).ToArray();
        Assert.True(x.Min() < -4 && x.Max() > 4);

        // Points last 3 to 3.5 s; then the wall is out.
        Host.Frames(300);
        Assert.Empty(Particles("FireWall(Clone)"));
        Assert.False(Get<EffectTrackerBehaviour>("FireWall(Clone)")._active);
    }

    [Fact]
    public void HoldingChargesTheFireballAndReleasingFiresIt()
    {
        Load("EffectsDemo");
        Commands.Run("key Alpha3");
        Host.Frame();
        // Half a second of charge from 10 at 20 a second.
        Press(480, 150, 30);
        float speed = Get<Rigidbody>("Projectile(Clone)").velocity.magnitude;
        // The range allows for the held time not being exactly half a second.
        Assert.InRange(speed, 19f, 21f);
        Assert.True(RunUntil(() => Find("Impact(Clone)") != null, 300));

        // Fully charged after a second, it fires while still held.
        Input.SetMouse(new Vector3(480, 150), true);
        Assert.True(RunUntil(() => Find("Projectile(Clone)") != null, 80));
        Assert.True(Input.GetMouseButton(0));
        // A full charge is 10 plus 20 for one second, 30.
        Assert.Equal(30f, Get<Rigidbody>("Projectile(Clone)").velocity.magnitude, 3);

        // A start toward a direction aims there.
        EffectProjectileBehaviour fireball = Get<EffectProjectileBehaviour>("Fireball(Clone)");
        fireball.StartEffect(Vector3.right);
        // The fireball's forward vector must turn to the given direction.
        Near(Vector3.right, fireball.transform.forward);
    }

    [Fact]
    public void TheFlamethrowerStreamsWhileHeld()
    {
        Load("EffectsDemo");
        Commands.Run("key Alpha4");
        Host.Frame();
        GameObject flame = Host.Objects.First(o => o.name == "Flamethrower(Clone)" && o.transform.position.x == 0);
        // One frame with the button up comes first, so the press that follows starts fresh.
        Input.SetMouse(new Vector3(600, 150), false);
        Host.Frame();
        Input.SetMouse(new Vector3(600, 150), true);
        Host.Frames(30);
        int held = flame.GetComponentsInChildren<ParticleEmitter>().Sum(e => e.particleCount);
        Assert.True(held > 20);
        Assert.True(flame.GetComponent<EffectProjectedBehaviour>()._active);

        Input.SetMouse(new Vector3(600, 150), false);
        Host.Frames(120);
        // After release and 120 frames, every particle has died and the effect is no longer
        // active.
        Assert.Equal(0, flame.GetComponentsInChildren<ParticleEmitter>().Sum(e => e.particleCount));
        Assert.False(flame.GetComponent<EffectProjectedBehaviour>()._active);
    }

    [Fact]
    public void EffectInfoEmitsTheFramesShareOfTheRatePlusTheCarryOverAndTheWaveSwings()
    {
        Load("EffectsDemo");
        ParticleEmitter emitter = new GameObject("Emitter").AddComponent<ParticleEmitter>();
        emitter.localVelocity = new Vector3(0, 2, 0);
        var info = new Effect.Info(120, 120, emitter, Color.grey);
        // Two per frame is 120 a second over a 1/60 s frame; setting the carry-over to 0.4 adds
        // 0.4 to make 2.4.
        Assert.Equal(2f, info._numToEmitThisFrame, 3);
        info._carryOver = 0.4f;
        Assert.Equal(2.4f, info._numToEmitThisFrame, 3);
        // With no velocity range, the emitter's own local velocity is used.
        Assert.Equal(new Vector3(0, 2, 0), info._velocity);
        Vector3 v = new Effect.Info(1, 1, emitter, new Vector3(-1, 0, 0), new Vector3(1, 0, 0))._velocity;
        // With a range from (-1, 0, 0) to (1, 0, 0), x must fall between -1 and 1.
        Assert.InRange(v.x, -1f, 1f);

        var wave = new Effect.EffectWave(-1, 1, 4);
        float[] values = Enumerable.Range(0, 8).Select(i => { wave.GetNextOscillation(); return wave._waveValue; }).ToArray();
        // From -1 toward 1 in 4 steps, each step is 0.5: the wave rises to 1, then falls back to
        // -1.
        Assert.Equal(new[] { -0.5f, 0f, 0.5f, 1f, 0.5f, 0f, -0.5f, -1f }, values);

        Vector3 point = Effect.GetRandomPointInCircle(new Vector3(5, 3, 5), 2);
        // The point keeps the centre's height and lies within radius 2 in x and z.
        Assert.Equal(3f, point.y);
        Assert.True(new Vector2(point.x - 5, point.z - 5).magnitude <= 2.0001f);
    }

    [Fact]
    public void EventManagerCallsEveryRegistrationAndKeepsItsFirstInstance()
    {
        Load("EffectsDemo");
        int calls = 0;
        EventManager.EventCallback count = id => calls++;
        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_DRAG, count);
        EventManager.Instance.RegisterCallback(EventManager.EventID.MOUSE_DRAG, count);
        EventManager.Instance.PostEvent(EventManager.EventID.MOUSE_DRAG);
        // The same callback registered twice is called twice for one post.
        Assert.Equal(2, calls);
        EventManager.Instance.UnregisterCallback(EventManager.EventID.MOUSE_DRAG, count);
        EventManager.Instance.PostEvent(EventManager.EventID.MOUSE_DRAG);
        // Unregistering removes only one of the two registrations, so the next post adds one call,
        // making 3.
        Assert.Equal(3, calls);

        EventManager first = EventManager.Instance;
        GameObject other = new GameObject("Other");
        EventManager second = other.AddComponent<EventManager>();
        Host.Frame();
        // The second EventManager destroys itself after a frame, but its GameObject stays and
        // Instance is still the first.
        Assert.True(second == null);
        Assert.NotNull(Find("Other"));
        Assert.Same(first, EventManager.Instance);
    }
}
