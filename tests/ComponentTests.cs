// The other components, each in the scene where the example puts it.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads its scene through Load, which runs one frame after loading, so the first
/// assertions already see each component after one Update.
/// </summary>
public class ComponentTests : GameTest
{
    [Fact]
    public void GameSceneShowsFpsRadarRadiusAndPathAndLaysOutItsPanels()
    {
        Load("GameScene Level 1");
        // Forty frames let the label, the radar and the panel layout update before they are read;
        // GUI.records and Debug.lines hold what the scene drew, so the checks match exact strings
        // and counts from them.
        Host.Frames(40);
        Assert.Equal("60.00", TextOf("FPSLabel"));
        Assert.Contains(GUI.records, r => r.StartsWith("texture 192x192 at (x:384.0, y:448.0"));
        Assert.Contains("GL quads 361, colour RGBA(0.63, 0.63, 0.75, 0.39)", GUI.records);
        Assert.Equal(1025, UnityEngine.Debug.lines.Count);
        Assert.Equal(1.5f, Get<PanelAutoResize>("UpPanel").scalePr);
        Assert.Equal(6.5f, Find("FPS").transform.localPosition.x);

        // The right panel starts hidden at z -7; Show and Hide are checked as a pair, so Hide must
        // put it back where it started.
        RightPanel right = Get<RightPanel>("RightPanelGroup");
        Assert.Equal(-7f, right.transform.localPosition.z);
        right.Show();
        Assert.Equal(new Vector3(11.8f, 0, 1), right.transform.localPosition);
        right.Hide();
        Assert.Equal(-7f, right.transform.localPosition.z);
    }

    [Fact]
    public void TheSplashCameraIsOnePixelAUnitAndTheMenuCameraRigFollowsADrag()
    {
        Load("SplashScene");
        // orthographicSize is half the view's height in world units, so 320 spans 640 units over
        // the screen's height.
        Assert.Equal(320f, Camera.main.orthographicSize);
        Load("MenuScene");
        // The rig is placed at z -2 first, so the check after the drag proves that the drag moves
        // only x.
        Find("CameraRig").transform.position = new Vector3(0, 0, -2);
        Commands.Drag(new Vector3(100, 300), new Vector3(300, 300), 20);
        Vector3 rig = Find("CameraRig").transform.position;
        // A 200-pixel drag moves the rig only a small positive amount, so the check bounds x
        // instead of matching a value.
        Assert.True(rig.x > 0 && rig.x < 0.001f);
        Assert.Equal(-2f, rig.z);
    }

    [Fact]
    public void AHitUnitShowsItsHealthBarsInTheColourOfItsHealth()
    {
        Load("GameScene Level 1");
        // With every tower disabled, only the test's own calls change the unit's health.
        StopTowers();
        UnitEnemy unit = WeaponTests.Unit(3, new Vector2(600, 800), 1000);
        ProgressBarHealth bar = unit.GetComponentInChildren<ProgressBarHealth>();
        LineRenderer line = bar.GetComponent<LineRenderer>();
        Host.Frame();
        // At full health the bar is expected to be hidden.
        Assert.False(bar.gameObject.active);

        // Taking 500 of 1000 leaves half health, which is expected to show the bar in orange (1,
        // 0.7, 0), both on the line and in the 25-wide GUI record.
        unit.SubHealthUnitEnemy(500);
        Host.Frame();
        Assert.True(bar.gameObject.active);
        Assert.Equal(new Vector3(1.25f, 0, 0), line.positions[1]);
        Assert.Equal(new Color(1, 0.7f, 0), line.startColor);
        Assert.Contains(GUI.records, r => r.Contains("w:25.0, h:5.0) colour RGBA(1.00, 0.70, 0.00"));

        // A green bar goes once its time is up; others stay.
        Host.Frames(150);
        Assert.True(bar.gameObject.active);
        // Health is reset to 1000, so the hit of 100 leaves 900, which is expected to show green.
        unit.HealthCurrent = 1000;
        unit.SubHealthUnitEnemy(100);
        Assert.Equal(Color.green, line.startColor);
        Host.Frames(150);
        Assert.False(bar.gameObject.active);
    }

    [Fact]
    public void TowerHealthBarsAreDrawnAboveTheirTowerAndFollowIt()
    {
        Load("GameScene Level 1");
        Host.Frame();
        string full = "w:50.0, h:5.0) colour RGBA(0.00, 1.00, 0.00, 0.60)";
        Assert.Contains(GUI.records, r => r.Contains("(x:391.0, y:247.0, " + full));
        // Moving the tower 3 units right moves its bar from x 391 to x 487 on screen, 96 pixels,
        // or 32 a unit at this zoom; two frames give it time to follow.
        Find("Tower1").transform.position += new Vector3(3, 0, 0);
        Host.Frames(2);
        Assert.Contains(GUI.records, r => r.Contains("(x:487.0, y:247.0, " + full));
    }

    [Fact]
    public void SpriteEffectsPlayOutOrFadeAndGo()
    {
        Load("GameScene Level 1");
        Explosion explosion = Get<Explosion>("Engine");
        // Instantiate returns an Object, so it is cast to GameObject before its SpriteEffect is
        // taken.
        SpriteEffect played = ((GameObject)Object.Instantiate(explosion.SpriteEffectPrefab, Vector3.zero, Quaternion.identity)).GetComponent<SpriteEffect>();
        played.isAnimate = true;
        played.animateName = "BLACK_EXPLOSION";
        SpriteEffect faded = ((GameObject)Object.Instantiate(explosion.SpriteEffectPrefab, Vector3.zero, Quaternion.identity)).GetComponent<SpriteEffect>();
        faded.imageName = "black1";
        faded.duration = 0.5f;
        faded.durationFade = 0.5f;
        SpriteAnimateEffect blood = ((GameObject)Object.Instantiate(explosion.bloodPrefab[0], Vector3.zero, Quaternion.identity)).GetComponent<SpriteAnimateEffect>();
        Host.Frame();
        Assert.Equal("black_explosion1", played.GetComponent<tk2dSprite>().CurrentSpriteName);
        Host.Frames(14);
        // A destroyed Unity object compares equal to null with ==, so this reads as the effect
        // having removed itself.
        Assert.True(played == null);

        Host.Frames(30);
        // This is 45 frames after the effect was made: by now its sprite's alpha is expected to be
        // falling, and 30 frames later it is gone.
        Assert.True(faded.GetComponent<tk2dSprite>().color.a < 1f);
        Host.Frames(30);
        Assert.True(faded == null);

        // Blood: three 60-frame ticks, then 255 frames of fading (a counts 255 to 0), gone on a tick.
        Assert.Equal(255f, blood.a);
        Host.Frames(300);
        // During the fade the sprite's alpha is a scaled from 0 to 255 down to 0 to 1.
        Assert.True(blood.a < 255f && blood.GetComponent<tk2dSprite>().color.a == blood.a / 255f);
        Assert.True(RunUntil(() => blood == null, 400));
    }

    [Fact]
    public void Script1RunsItsFlamethrowerAndAudioManagerPlaysUntilTheClipEnds()
    {
        Load("EffectsDemo");
        Host.Frames(10);
        // The demo's Script1 makes a flamethrower at x -16, so the search picks that one by
        // position as well as by name.
        GameObject flame = Host.Objects.First(o => o.name == "Flamethrower(Clone)" && o.transform.position.x == -16);
        Assert.True(flame.GetComponent<EffectProjectedBehaviour>()._active);
        Assert.True(flame.GetComponentsInChildren<ParticleEmitter>().Sum(e => e.particleCount) > 0);

        AudioManager audio = Get<AudioManager>("AudioManager");
        // Playing against a transform parents the new source to it; playing at a point leaves the
        // source at that position with no parent.
        AudioSource following = audio.Play(new AudioClip("ping", 0.5f), Find("Script1").transform);
        AudioSource left = audio.Play(new AudioClip("pong", 0.5f), new Vector3(1, 2, 3));
        Assert.Same(Find("Script1").transform, following.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), left.transform.position);
        Assert.True(following.isPlaying && Printed("sound: ping (Audio: ping)"));
        // At half pitch the 0.5 s clip lasts a second.
        AudioSource slow = audio.Play(new AudioClip("slow", 0.5f), Find("Script1").transform, 1f, 0.5f);
        AudioSource slowLeft = audio.Play(new AudioClip("slow", 0.5f), Vector3.zero, 1f, 0.5f);
        // After 31 frames the 0.5 s clips are gone while the half-pitch ones still play; the next
        // 30 frames end those too.
        Host.Frames(31);
        Assert.True(following == null && left == null);
        Assert.True(slow != null && slowLeft != null);
        Host.Frames(30);
        Assert.True(slow == null && slowLeft == null);
    }

    [Fact]
    public void OpenFeintControllerPassesItsCallsOnAndKeepsOneInstance()
    {
        Load("SplashScene");
        Load("MenuScene");
        // Loading the menu after the splash must leave a single OpenFeint object.
        Assert.Single(Host.Objects, o => o.name == "OpenFeint");
        OpenFeintController.UpdateAchievement(1433742, 50f);
        OpenFeintController.InGameNotificationHighScores(120);
        OpenFeintController.ViewDashboard();
        OpenFeintController.ReportScore(120, "1003316");
        Assert.True(Printed("OpenFeint: UpdateAchievement(1433742, 50, True)"));
        Assert.True(Printed("OpenFeint: InGameNotification(Highest score:120)"));
        Assert.True(Printed("OpenFeint: OpenDashboard()"));
        // The test expects ReportScore here to print no SubmitScore line.
        Assert.False(Printed("SubmitScore"));
    }
}
