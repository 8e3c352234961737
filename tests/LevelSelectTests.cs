// The saved data, the level select screen and the loading screen.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// A serializable type that is not the save data, so the binary formatter can write a well-formed
/// stream that names the wrong type.
/// </summary>
[Serializable]
public class NotGameData
{
    public int value = 7;
}

/// <summary>
/// Each fact drives the menu, level select and loading scenes through the GameTest host, then
/// checks Data, the save file, the shown sprites and texts, or the log of printed calls.
/// </summary>
public class LevelSelectTests : GameTest
{
    /// <summary>
    /// The save file in the host's data folder; the corrupt-save fact overwrites it between runs.
    /// </summary>
    string SaveFile => Path.Combine(dataDir, "UserData.bin");

    // The data manager comes from the menu, so its values can be set before the level select starts.
    static void LevelSceneAt(int level)
    {
        Load("MenuScene");
        Data.currentlevel = level;
        Load("LevelScene");
    }

    [Fact]
    public void FirstStartWritesTheDefaultsAndLaterStartsReadThem()
    {
        // The first menu load creates the file with the defaults: only level 1 open, difficulty
        // 0.8, and music and sound on.
        Load("MenuScene");
        Assert.True(File.Exists(SaveFile));
        Assert.Equal(new[] { 1, 0, 0 }, Data.levelState[0..3]);
        Assert.Equal(0.8f, Data.levelDifficultyValue);
        Assert.True(Data.isMusic && Data.isSound);

        Data.currentlevel = 2;
        Data.levelScore[0] = 77;
        Data.SaveGameData();
        // After Host.Reset the level and the score can only come back through the file that
        // SaveGameData wrote.
        Host.Reset();
        Load("MenuScene");
        Assert.Equal(2, Data.currentlevel);
        Assert.Equal(77, Data.levelScore[0]);
    }

    [Fact]
    public void FullBuildFirstStartOpensThreeLevels()
    {
        // With IS_DEMO_APP off, the defaults open levels 1 to 3 and keep level 4 locked.
        MenuScene.IS_DEMO_APP = false;
        Load("MenuScene");
        Assert.Equal(new[] { 1, 1, 1, 0 }, Data.levelState[0..4]);
    }

    [Fact]
    public void AnEmptyOrCutShortSaveOrOneNamingAnotherTypeIsRefusedAndWrittenAnewWithTheDefaults()
    {
        Load("MenuScene");
        // A good save of the defaults, read so that its first 40 bytes can make a cut-short file.
        byte[] saved = File.ReadAllBytes(SaveFile);
        MemoryStream other = new MemoryStream();
        new BinaryFormatter().Serialize(other, new NotGameData());
        // Three bad files are tried in turn: an empty one, a cut-short one and a whole stream of
        // NotGameData. Each must load as the defaults, and saving level 2 and reloading must give
        // 2 back, which shows the bad file was replaced by a readable one.
        foreach (byte[] bad in new[] { new byte[0], saved[..40], other.ToArray() })
        {
            Host.Reset();
            File.WriteAllBytes(SaveFile, bad);
            Load("MenuScene");
            Assert.Equal(new[] { 1, 0, 0 }, Data.levelState[0..3]);
            Data.currentlevel = 2;
            Data.SaveGameData();
            Host.Reset();
            Load("MenuScene");
            Assert.Equal(2, Data.currentlevel);
        }
    }

    [Fact]
    public void ProgressShowsLocksOpenLevelsAndScoresWithTheirAward()
    {
        // The first load brings up the data manager and the second rebuilds the screen from the
        // changed Data. Array index 1 is level 2, so its labels end in 02.
        Load("LevelScene");
        Data.levelState[1] = 1;
        Data.levelScore[1] = 55;
        Data.levelHealth[1] = 17;
        Data.levelState[2] = 1;
        Load("LevelScene");

        // Level 1 is open with no score, so it shows OPEN and its award sprite rests at (0, 0, 1).
        // Level 2 has 55, so it shows that score with its health of 17 as the award, and its award
        // sprite is moved away from there.
        Assert.Equal("OPEN", TextOf("labelHighScore01"));
        Assert.Equal(new Vector3(0, 0, 1), Find("SpriteAward01").transform.localPosition);
        Assert.Equal("55", TextOf("labelHighScore02"));
        Assert.Equal("17", TextOf("labelAward02"));
        Assert.NotEqual(new Vector3(0, 0, 1), Find("SpriteAward02").transform.localPosition);
        // Level 3 is open, so it shows the map border icon, and level 4 is still locked.
        Assert.Equal("map_border", SpriteOf("SpriteIcon03"));
        Assert.Equal("CLOSE", TextOf("labelHighScore04"));
        Assert.Equal("lock_icon", SpriteOf("SpriteIcon04"));
    }

    [Fact]
    public void ADragOnALevelMovesTheListWhichGlidesAndSnapsToALevel()
    {
        Load("LevelScene");
        // The press at y 350 lands on the row of levels, and 280 pixels to the left in 10 steps
        // makes a fast drag.
        Commands.Drag(new Vector3(480, 350), new Vector3(200, 350), 10);
        Host.Frames(200);
        float x = Find("LevelList").transform.localPosition.x;
        // Level n rests at x = -(n - 1) * 18, so x -36 gives level 3. The list must stop exactly
        // on a level past level 2, with currentlevel matching it.
        int level = (int)Math.Round(-x / 18) + 1;
        Assert.Equal(-(level - 1) * 18f, x, 3);
        Assert.True(level > 2);
        Assert.Equal(level, Data.currentlevel);
    }

    [Fact]
    public void ASlowDragGlidesOnToTheNextLevelAndTheListStopsAtItsEnds()
    {
        LevelSceneAt(2);
        // From level 2, a short drag of 60 pixels in 20 steps still carries the list on one level,
        // to x -36.
        Commands.Drag(new Vector3(480, 350), new Vector3(420, 350), 20);
        Host.Frames(100);
        Assert.Equal(3, Data.currentlevel);
        Assert.Equal(-36f, Find("LevelList").transform.localPosition.x, 3);

        // After the reload, a small drag to the left and then a long one to the right must stop at
        // level 1, at x 0, the start of the list.
        Load("LevelScene");
        Commands.Drag(new Vector3(480, 350), new Vector3(420, 350), 20);
        Commands.Drag(new Vector3(100, 350), new Vector3(900, 350), 10);
        Host.Frames(300);
        Assert.Equal(1, Data.currentlevel);
        Assert.Equal(0f, Find("LevelList").transform.localPosition.x, 3);
    }

    [Fact]
    public void APressOffTheLevelsDoesNotMoveTheList()
    {
        Load("LevelScene");
        // The same drag at y 620, off the row of levels, must leave the list at level 1.
        Commands.Drag(new Vector3(480, 620), new Vector3(100, 620), 10);
        Host.Frames(60);
        Assert.Equal(0f, Find("LevelList").transform.localPosition.x, 3);
    }

    [Fact]
    public void DifficultyButtonsSetTheValueAndThePressedSpriteAndTheSavedOneIsShown()
    {
        Load("LevelScene");
        // Difficulties 0.6, 0.8 and 1.0 go with the easy, medium and hard buttons, and the pressed
        // sprite marks the one in use.
        Assert.Equal("medium_but_press", SpriteOf("Medium_Button"));
        Click("Hard_Button");
        Assert.Equal(1f, Data.levelDifficultyValue);
        Assert.Equal(new[] { "easy_but", "medium_but", "hard_but_press" },
            new[] { SpriteOf("Easy_Button"), SpriteOf("Medium_Button"), SpriteOf("Hard_Button") });

        Click("Easy_Button");
        Data.SaveGameData();
        Host.Reset();
        Load("LevelScene");
        Assert.Equal(0.6f, Data.levelDifficultyValue);
        Assert.Equal("easy_but_press", SpriteOf("Easy_Button"));
        Assert.Equal("medium_but", SpriteOf("Medium_Button"));
    }

    [Fact]
    public void PlayOnAnOpenLevelSavesStopsTheMusicAndLoadsTheLevel()
    {
        Load("LevelScene");
        // The music is the camera's second AudioSource.
        AudioSource music = Find("Main Camera").GetComponents<AudioSource>()[1];
        Assert.True(music.isPlaying);
        Click("Hard_Button");
        Click("Play_Button");
        Assert.False(music.isPlaying);
        // Play logs the move to LoadScene, and one frame later the loading screen has gone on to
        // the level.
        Assert.True(Printed("scene: LoadScene"));
        Host.Frame();
        Assert.Equal("GameScene Level 1", Application.loadedLevelName);

        // After a reset the menu reads back difficulty 1, so Play saved Data before leaving.
        Host.Reset();
        Load("MenuScene");
        Assert.Equal(1f, Data.levelDifficultyValue);
    }

    [Fact]
    public void DemoPlayPastLevelTwoOpensTheStoreAndALockedLevelDoesNothing()
    {
        // Level 2 is still locked by the defaults, so Play leaves the level select open and opens
        // no store. Level 3, past level two in the demo, opens the store link and asks to quit.
        LevelSceneAt(2);
        Click("Play_Button");
        Assert.Equal("LevelScene", Application.loadedLevelName);
        Assert.False(Printed("open URL"));

        LevelSceneAt(3);
        Click("Play_Button");
        Assert.True(Printed("open URL: " + MenuScene.ITUNES_LINK));
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void FullBuildPlayIsRefusedByTheGenuineCopyCheck()
    {
        // With IS_DEMO_APP off, Play opens the store link and asks to quit instead of reaching
        // LoadScene.
        MenuScene.IS_DEMO_APP = false;
        Load("LevelScene");
        Click("Play_Button");
        Assert.True(Printed("open URL: " + MenuScene.ITUNES_LINK));
        Assert.True(Host.quitRequested);
        Assert.False(Printed("scene: LoadScene"));
    }

    [Fact]
    public void HighScoreOpensTheLeaderboardOfTheLevelAndDifficulty()
    {
        Load("LevelScene");
        // The leaderboard ID depends on both the level and the difficulty, so the same level gives
        // another ID once Easy is pressed.
        Click("HighScore_Button");
        Assert.True(Printed("LaunchDashboardWithLeaderboardID(1003316)"));
        Click("Easy_Button");
        Click("HighScore_Button");
        Assert.True(Printed("LaunchDashboardWithLeaderboardID(1003306)"));
    }

    [Fact]
    public void LoadingScreenShowsTheLevelTipThenLoadsTheLevel()
    {
        Load("MenuScene");
        Data.currentlevel = 4;
        // The loading screen shows the tip for currentlevel 4 on its first frame and loads that
        // level on the next.
        Host.LoadScene("LoadScene");
        tk2dTextMesh tip = Get<tk2dTextMesh>("labelInfo");
        Host.Frame();
        Assert.StartsWith("Use the new Flamethrower", tip.ShownText);
        Host.Frame();
        Assert.Equal("GameScene Level 4", Application.loadedLevelName);
    }
}
