using UnityEngine;

/// <summary>
/// Shows the average frame rate over each half second, with two decimals.
/// </summary>
public class FramesPerSecond : MonoBehaviour {
    tk2dTextMesh textMesh;
    float accum; // FPS accumulated over the interval
    float frames; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    float updateInterval = 0.5f; // Set interval
    float lastRealtime; // Real time of the last frame

    void Start()
    {
        textMesh = GetComponent<tk2dTextMesh>();
        timeleft = updateInterval;
    }

    void Update()
    {
        // Real time goes on while the game is paused, when Time.deltaTime is 0.
        float realDelta = Time.realtimeSinceStartup - lastRealtime;
        lastRealtime = Time.realtimeSinceStartup;
        timeleft -= realDelta;
        // Frame rates are averaged rather than frames counted over time; they are multiplied by
        // timeScale, so a paused game shows 0.
        accum += Time.timeScale / realDelta;
        ++frames;

        if (timeleft <= 0.0)
        {
            textMesh.text = string.Empty + (accum / frames).ToString("f2");
            textMesh.Commit();
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
