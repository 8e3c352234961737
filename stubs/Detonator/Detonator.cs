// Stand-in for the Detonator explosion kit: Explode records what would be drawn (size, duration and
// the parts that are on) and the explosion object goes once its duration is over. The kit cannot
// be had here and nothing is drawn.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public float size = 10f;
    public float duration = 3f;
    public string explosion;

    public void Explode()
    {
        explosion = "explosion size " + size.ToString("F2") + " duration " + duration.ToString("F2");
        foreach (DetonatorComponent part in GetComponents<DetonatorComponent>())
        {
            if (part.on) explosion += ", " + part.Describe();
        }
        Destroy(gameObject, duration);
    }

    public override string Describe() => explosion;
}

public class DetonatorComponent : MonoBehaviour
{
    public bool on = true;

    public override string Describe() => GetType().Name.Replace("Detonator", "").ToLower();
}

public class DetonatorLight : DetonatorComponent { }

public class DetonatorHeatwave : DetonatorComponent { }

public class DetonatorShockwave : DetonatorComponent { }

public class DetonatorSparks : DetonatorComponent
{
    public Vector3 velocity;
    public float size = 1f;
    public float duration = 1f;

    public override string Describe() =>
        "sparks velocity " + velocity + " size " + size.ToString("F2") + " duration " + duration.ToString("F2");
}
