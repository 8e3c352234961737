// The base of the tests: a fresh engine, the example's scenes and an empty save folder for each
// test. The engine's state is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Host.Reset();
        Scenes.Register();
    }

    public void Dispose()
    {
        MenuScene.IS_DEMO_APP = true;
        Directory.Delete(dataDir, true);
    }

    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    protected static string SpriteOf(string name) => Get<tk2dSprite>(name).CurrentSpriteName;
    protected static string TextOf(string name) => Get<tk2dTextMesh>(name).ShownText;
    protected static DataManager Data => GameObject.FindGameObjectWithTag("DataManager").GetComponent<DataManager>();
    protected static bool Printed(string text) => Host.log.Any(l => l.Contains(text));
    protected static void Click(string name) => Commands.Click(name);

    protected static void StopTowers()
    {
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Tower")) t.GetComponent<Tower>().isEnable = false;
    }

    protected static void Near(Vector3 expected, Vector3 actual, int precision = 3)
    {
        Assert.Equal(expected.x, actual.x, precision);
        Assert.Equal(expected.y, actual.y, precision);
        Assert.Equal(expected.z, actual.z, precision);
    }

    // Runs frames until the condition holds; false when it never did.
    protected static bool RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            Host.Frame();
        }
        return condition();
    }

    // Presses at a screen point, holds it for some frames and releases.
    protected static void Press(float x, float y, int frames) => Commands.Drag(new Vector3(x, y), new Vector3(x, y), frames);
}
