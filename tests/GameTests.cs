// The level data, the game scene's engine, its camera, route arrows and HUD.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the level data, the game engine, the camera and the HUD, each in a loaded game scene.
/// </summary>
public class GameTests : GameTest
{
    /// <summary>
    /// These look the objects up on each use, so after a Load they refer to the new scene.
    /// </summary>
    static gameEngine Engine => Get<gameEngine>("Engine");
    static LevelData Level => Get<LevelData>("Engine");
    static Transform CameraTransform => Find("Main Camera").transform;

    [Fact]
    public void EveryLevelBuildsItsRosterSmoothedLanesAndWaveTables()
    {
        for (int n = 1; n <= 10; n++)
        {
            // The base class resets the engine only once per test, so each level here resets again
            // to start from nothing.
            Host.Reset();
            Load("GameScene Level " + n);
            Assert.Equal("Level " + n, TextOf("Label_Info"));
            // Level 1 gives 1433742, the achievement id that the won-level test expects to be
            // unlocked.
            Assert.Equal(1433752 - 10 * n, Level.Achievement_ID);
            Assert.Equal(18, Level.unitEnemyData.Length);
            // Each route has its own wave table.
            Assert.Equal(Level.CountPathLevel, Level.arrayWaves.Length);
            for (int r = 0; r < Level.CountPathLevel; r++)
            {
                // Five control points give (5 - 1) * 25 + 1 vertices.
                Assert.Equal(101, Level.PathMap[r, 3].PointsPath.Length);
                // Each wave's group of units ends with a -1 in UnitType, so the count of -1s is
                // the count of waves.
                Assert.Equal(Level.arrayWaves[r].WAVES.Length, Level.arrayWaves[r].UnitType.Count(t => t == -1));
                Assert.NotNull(Find("Arrow" + r));
            }
            // Arrows are numbered from 0, so none exists at CountPathLevel.
            Assert.Null(Find("Arrow" + Level.CountPathLevel));
        }
    }

    [Fact]
    public void LanesRunThroughTheirControlPointsAndWaveCountsFollowTheRules()
    {
        // The wave strings' multipliers are read with a dot on a device that writes a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma; it is set back in finally, even if Load
        // throws, because the culture is shared by later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Load("GameScene Level 1");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Vector2[] lane = Level.PathMap[1, 0].PointsPath;
        int[] points = Get<level1>("Engine").iPoints1Path1;
        for (int i = 0; i < 5; i++)
        {
            // Every 25th vertex is a control point: x is doubled and y becomes 1536 minus twice
            // the editor's y; for example, an editor y of 310 gives 916.
            Assert.Equal(new Vector2(points[2 * i] * 2, 1536 - points[2 * i + 1] * 2), lane[i * 25]);
        }

        // Route 1: wave 0 "1" keeps START_COUNT 6 and START_INTERVAL 30; wave 1 "1" gets
        // floor(1.5 + 6.5) + 6 = 14 units at floor(30 / (1/2.1 + 1)^2 + 1.5) = 15; "16(0.01)" rounds up to one.
        LevelData.THE_WAVES waves = Level.arrayWaves[1];
        // The first two waves are each type 1 closed by -1; the last wave is type 16.
        Assert.Equal(new[] { 1, -1, 1, -1 }, waves.UnitType[0..4]);
        Assert.Equal(new[] { 6, -1, 14, -1 }, waves.UnitCount[0..4]);
        Assert.Equal(new[] { 30, -1, 15, -1 }, waves.UnitInterval[0..4]);
        Assert.Equal(new[] { 16, -1 }, waves.UnitType[^2..]);
        Assert.Equal(1, waves.UnitCount[^2]);

        // Wave 7 "3, 4" shares out 101 units by strength and speed: 25.25 and 12.63 raw, so
        // 25.25 * 2/3 / (3 / 1.7) = 9.5 rounds to 10 and 12.63 / 3 = 4.2 to 4.
        int group = Enumerable.Range(0, waves.UnitType.Length).Where(i => waves.UnitType[i] == -1).ElementAt(6) + 1;
        Assert.Equal(new[] { 3, 4, -1 }, waves.UnitType[group..(group + 3)]);
        Assert.Equal(new[] { 10, 4 }, waves.UnitCount[group..(group + 2)]);
    }

    [Fact]
    public void WavesStartOnTheirStepAndOnlyTheMarkedRoutesSpawnTheirGroups()
    {
        Load("GameScene Level 4");
        StopTowers();
        // The game time is cut to 1200 so that wave 1 is expected to start between steps 39 and
        // 41.
        Level.gameGlobalTimeMax = 30 * 40;
        Assert.True(RunUntil(() => Engine.gameTimeCounter == 39, 200));
        Assert.Equal(0, Engine.currentWave);
        Assert.True(RunUntil(() => Engine.gameTimeCounter == 41, 10));
        Assert.Equal(1, Engine.currentWave);
        Host.Frames(100);

        // Rows 0 and 1 of level 4 mark routes 1 and 2: their lanes start at y 310 and 470 of the
        // level editor's 768, which is 1536 - 2y in points.
        UnitEnemy[] units = GameObject.FindGameObjectsWithTag("UnitEnemy").Select(u => u.GetComponent<UnitEnemy>()).ToArray();
        // Each unit's route is found from its height: y 916 gives (1536 - 916) / 2 = 310, and (310
        // - 150) / 160 = 1; rounding allows for units that have moved off their start.
        int[] routes = units.Select(u => (int)Math.Round(((1536 - u.centerFloat.y) / 2 - 150) / 160)).Distinct().OrderBy(r => r).ToArray();
        Assert.Equal(new[] { 1, 2 }, routes);
        // The unit numbers must run from 1 up to the number of units, with no gaps and no repeats.
        Assert.Equal(Enumerable.Range(1, units.Length), units.Select(u => u.unitNumber).OrderBy(n => n));
    }

    [Fact]
    public void TowersKillTheWavesAndTheWonLevelIsSavedReportedAndShownOnTheLevelSelect()
    {
        Load("GameScene Level 1");
        Level.countWaves = 2;
        // Two waves and 600 steps keep the level short enough to end within the frame limit.
        Level.gameGlobalTimeMax = 2 * 300;
        bool blood = false, explosion = false;
        Assert.True(RunUntil(() =>
        {
            // Blood and explosions last only a short time, so they are noted on every frame and
            // checked after the run.
            blood |= Find("Blood(Clone)") != null;
            explosion |= Find("SpriteEffect(Clone)") != null;
            return Engine.isEndLevel;
        }, 8000));
        Assert.True(blood, "blood");
        Assert.True(explosion, "explosion");
        Assert.Equal(20, Engine.Health);
        // Towers must stop every enemy, so health stays 20 while money rises from 90 by 20.
        Assert.Equal(90 + 20, Engine.Money);
        Assert.Equal("110", TextOf("Label_Money"));
        Assert.Equal("2/2", TextOf("Label_Wave"));

        // Index 0 is level 1; levelState[1] set to 1 makes the level select show level 2 as OPEN.
        Assert.Equal(110, Data.levelScore[0]);
        Assert.Equal(20, Data.levelHealth[0]);
        Assert.Equal(1, Data.levelState[1]);
        Assert.True(Printed("OpenFeint: UnlockAchievement(1433742)"));
        Assert.False(Printed("SubmitScore"));

        Load("LevelScene");
        Assert.Equal("110", TextOf("labelHighScore01"));
        Assert.Equal("20", TextOf("labelAward01"));
        Assert.Equal("OPEN", TextOf("labelHighScore02"));
    }

    [Fact]
    public void EnemiesAtTheLaneEndCostHealthAndALostLevelSavesNothing()
    {
        Load("GameScene Level 1");
        StopTowers();
        // With towers off and 2 health, enemies that reach the lane end bring the level to a loss.
        Engine.Health = 2;
        Assert.True(RunUntil(() => Engine.isEndLevel, 8000));
        Assert.Equal(0, Engine.Health);
        Assert.Equal("0", TextOf("Label_Health"));
        // A lost level must leave level 2 closed and unlock no achievement.
        Assert.Equal(0, Data.levelState[1]);
        Assert.False(Printed("UnlockAchievement"));
    }

    [Fact]
    public void TheCameraFollowsADragWithinTheMapUnlessThePressIsOnAPanel()
    {
        Load("GameScene Level 1");
        // Ten frames carry the drag 100 pixels right and 100 up; the camera is expected to end at
        // (24, 16, -10).
        Commands.Drag(new Vector3(480, 320), new Vector3(580, 420), 10);
        Near(new Vector3(24, 16, -10), CameraTransform.position);

        // Size 10 and aspect 1.5 keep the centre at x 15 or more and y 8.2 or more.
        Commands.Drag(new Vector3(100, 100), new Vector3(900, 600), 10);
        Near(new Vector3(15, 8.2f, -10), CameraTransform.position);

        // The lower HUD panel is at the bottom of the screen.
        Commands.Drag(new Vector3(480, 20), new Vector3(100, 300), 10);
        Near(new Vector3(15, 8.2f, -10), CameraTransform.position);
    }

    [Fact]
    public void TheWheelZoomsAroundTheCursorWithinItsLimitsAndLaysOutTheHud()
    {
        Load("GameScene Level 1");
        Camera cam = Camera.main;
        Vector3 cursor = new Vector3(600, 400);
        Vector3 under = cam.ScreenToWorldPoint(cursor);
        Input.SetMouse(cursor, false);
        Input.SetWheel(-0.5f);
        Host.Frame();
        Assert.Equal(12.5f, cam.orthographicSize);
        // The world point under the cursor must stay under it, so the zoom is around the cursor.
        Assert.Equal(under.x, cam.ScreenToWorldPoint(cursor).x, 3);
        Assert.Equal(under.y, cam.ScreenToWorldPoint(cursor).y, 3);
        // The HUD sprites are scaled to match the orthographic size, 12.5 here.
        Assert.Equal(new Vector3(12.5f, 12.5f, 12.5f), Get<tk2dSprite>("Button_Options").scale);

        // The view is never wider than the 64-unit map, nor smaller than size 10.
        Input.SetWheel(-5f);
        Host.Frame();
        // At size 32 / 1.5, about 21.33, the half width is 32, so the view spans the whole 64-unit
        // map and its centre sits at x 32.
        Assert.Equal(32f / 1.5f, cam.orthographicSize, 3);
        Assert.Equal(32f, cam.transform.position.x, 3);
        Input.SetWheel(5f);
        Host.Frame();
        // A large positive wheel value zooms in only as far as the smallest size, 10.
        Assert.Equal(10f, cam.orthographicSize);
    }

    [Fact]
    public void APinchZoomsWithTheFingers()
    {
        Load("GameScene Level 1");
        Input.SetTouches(new Touch { position = new Vector2(280, 320), phase = TouchPhase.Began },
            new Touch { fingerId = 1, position = new Vector2(680, 320), phase = TouchPhase.Began });
        Host.Frame();
        // The fingers start 400 pixels apart and end 200 apart; halving the gap doubles the size
        // from 10 to 20.
        Input.SetTouches(new Touch { position = new Vector2(380, 320), phase = TouchPhase.Moved },
            new Touch { fingerId = 1, position = new Vector2(580, 320), phase = TouchPhase.Moved });
        Host.Frame();
        Assert.Equal(20f, Camera.main.orthographicSize);
        Assert.Equal(new Vector3(20, 20, 20), Get<tk2dSprite>("Button_Pause").scale);
    }

    [Fact]
    public void EachRouteHasAnArrowOnTheScreenEdgePointingToItsStart()
    {
        Load("GameScene Level 4");
        Vector3 cam = CameraTransform.position;
        for (int r = 0; r < 3; r++)
        {
            Transform arrow = Find("Arrow" + r).transform;
            // Route 0's arrow uses cursor4 and the others use cursor2.
            Assert.Equal(r == 0 ? "cursor4" : "cursor2", SpriteOf("Arrow" + r));
            Vector2 start = Level.PathMap[r, 0].PointsPath[0];
            // Dividing by 32 turns the lane's points into world units.
            Vector2 toStart = (start / 32f - (Vector2)cam).normalized;
            // The arrow sits on the ellipse 2.5 units inside the view's edges.
            Vector2 onEdge = new Vector2((arrow.position.x - cam.x) / 12.5f, (arrow.position.y - cam.y) / 7.5f);
            Assert.Equal(toStart.x, onEdge.x, 3);
            Assert.Equal(toStart.y, onEdge.y, 3);
            float angle = Engine.GetAngel(cam.x * 32 - start.x, cam.y * 32 - start.y) * Mathf.Rad2Deg;
            // The angle from the route's start to the camera is wrapped into 0 to 360 so that it
            // can be compared with eulerAngles.z.
            Assert.Equal((angle + 360) % 360, arrow.eulerAngles.z, 1);
        }
    }

    [Fact]
    public void PauseFreezesPlaySpeedDoublesItAndOptionsShowTheSettingsAndStopTheCamera()
    {
        Load("GameScene Level 1");
        Host.Frames(60);
        Assert.Equal(-7f, Find("SettingPanelGroup").transform.localPosition.z);
        Click("Button_Pause");
        int steps = Engine.gameTimeCounter;
        Host.Frames(60);
        Assert.True(Engine.isPause);
        // While paused the game step counter must not move, and the FPS label reads 0.00.
        Assert.Equal(steps, Engine.gameTimeCounter);
        Assert.Equal("0.00", TextOf("FPSLabel"));

        Click("Button_Pause");
        Click("Button_Speed");
        Assert.Equal(2f, Time.timeScale);
        steps = Engine.gameTimeCounter;
        Host.Frames(60);
        // At double speed, 60 frames are expected to add 50 steps.
        Assert.Equal(steps + 50, Engine.gameTimeCounter);

        Click("Button_Options");
        Assert.True(Engine.isOptions);
        Assert.Equal(1f, Find("SettingPanelGroup").transform.localPosition.z);
        Commands.Drag(new Vector3(300, 320), new Vector3(500, 320), 10);
        // With the options panel open, a drag is expected to leave the camera at (32, 24, -10).
        Near(new Vector3(32, 24, -10), CameraTransform.position);
        Click("ButtonResumeGame");
        Assert.False(Engine.isOptions);
        Assert.Equal(-7f, Find("SettingPanelGroup").transform.localPosition.z);

        Click("Button_Options");
        Click("ButtonRestartLevel");
        // Restarting loads the scene a second time, so its load line appears twice in the log, and
        // the time scale goes back from 2 to 1.
        Assert.Equal(2, Host.log.Count(l => l == "scene: GameScene Level 1"));
        Assert.Equal(1f, Time.timeScale);
        // A frame after the restart lets the reloaded scene run before its buttons are clicked.
        Host.Frame();
        Click("Button_Options");
        Click("ButtonExitGame");
        // Exiting the game loads the level select.
        Assert.Equal("LevelScene", Application.loadedLevelName);
    }
}
