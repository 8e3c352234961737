// The splash screen and the main menu.
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact loads the splash or menu scene, presses buttons through Click, and checks the objects,
/// Data and the log.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void SplashShowsTheLiteTitleAndItsButtonOpensTheMenu()
    {
        // With the default build the splash shows only the Lite title, and its Play button leads
        // to the menu.
        Load("SplashScene");
        Assert.Null(Find("Title2"));
        Assert.NotNull(Find("Title2_Lite"));

        Click("Play_Button");
        Assert.Equal("MenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void FullBuildSplashShowsTheFullTitle()
    {
        // Turning IS_DEMO_APP off swaps in the full title.
        MenuScene.IS_DEMO_APP = false;
        Load("SplashScene");
        Assert.NotNull(Find("Title2"));
        Assert.Null(Find("Title2_Lite"));
    }

    [Fact]
    public void StartTurnsTheRingSlidesTheMenuDownThenLoadsLevelScene()
    {
        Load("MenuScene");
        float angle = Find("Ring").transform.eulerAngles.z;
        // Ten frames take 5 degrees off the ring's angle, which is 0.5 degrees a frame.
        Host.Frames(10);
        Assert.Equal(angle - 5f, Find("Ring").transform.eulerAngles.z, 2);

        // Start slides the menu below y -2 within 20 frames, and LevelScene then loads within 100
        // more.
        Click("Start_Button");
        Host.Frames(20);
        Assert.True(Find("Menu").transform.localPosition.y < -2f);
        Assert.True(RunUntil(() => Application.loadedLevelName == "LevelScene", 100));
    }

    [Fact]
    public void OptionsRaiseTheOptionsPanelAndBackReversesIt()
    {
        Load("MenuScene");
        // Within 120 frames, Options moves the menu down to y -18 or lower and raises the options
        // panel to between 0 and 1; Back does the opposite.
        Click("Options_Button");
        Host.Frames(120);
        Assert.True(Find("Menu").transform.localPosition.y <= -18f);
        float panel = Find("OptionsMenu").transform.localPosition.y;
        Assert.InRange(panel, 0f, 1f);

        Click("Back_Button");
        Host.Frames(120);
        Assert.True(Find("OptionsMenu").transform.localPosition.y <= -18f);
        Assert.InRange(Find("Menu").transform.localPosition.y, 0f, 1f);
    }

    [Fact]
    public void SoundAndMusicToggleTheirSettingsAndTheListenerAndExitKeepsThem()
    {
        Load("MenuScene");
        // The listener is on only while both sound and music are on. Turning sound off turns it
        // off, and it comes back only once music is also turned back on.
        AudioListener listener = Get<AudioListener>("Main Camera");
        Click("Options_Button");
        Host.Frames(120);

        Click("Sound_Button");
        Assert.False(Data.isSound);
        Assert.Equal("sound_off_but", SpriteOf("Sound_Button"));
        // Each toggle changes both the normal sprite and the pressed sprite of its button.
        Assert.Equal("sound_off_but_press", Get<tk2dButton>("Sound_Button").buttonDownSprite);
        Assert.False(listener.enabled);

        Click("Music_Button");
        Click("Sound_Button");
        Assert.True(Data.isSound);
        Assert.False(Data.isMusic);
        Assert.Equal("music_off_but", SpriteOf("Music_Button"));
        Assert.False(listener.enabled);

        Click("Music_Button");
        Assert.True(listener.enabled);

        // This leaves music off and sound on. After Back, Exit logs quit, and a fresh start must
        // show the same settings.
        Click("Music_Button");
        Click("Back_Button");
        Host.Frames(120);
        Click("Exit_Button");
        Assert.True(Printed("quit"));

        // The next start reads the saved settings.
        Host.Reset();
        Load("MenuScene");
        Assert.False(Data.isMusic);
        Assert.True(Data.isSound);
        Assert.Equal("music_off_but", SpriteOf("Music_Button"));
        Assert.Equal("sound_on_but", SpriteOf("Sound_Button"));
        Assert.False(Get<AudioListener>("Main Camera").enabled);
    }

    [Fact]
    public void AboutTogglesThePanelDepth()
    {
        Load("MenuScene");
        // The About panel is found by its tag, and each press moves it between depth 1 and depth
        // 0.
        GameObject about = GameObject.FindGameObjectWithTag("About");
        Assert.Equal(1f, about.transform.position.z);
        Click("About_Button");
        Assert.Equal(0f, about.transform.position.z);
        Click("About_Button");
        Assert.Equal(1f, about.transform.position.z);
    }

    [Fact]
    public void BuyOpensTheStoreAndQuits()
    {
        Load("MenuScene");
        // Buy opens the store link and asks to quit; the full build removes the button.
        Click("Buy_Button");
        Assert.True(Printed("open URL: " + MenuScene.ITUNES_LINK));
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void FullBuildHidesBuy()
    {
        MenuScene.IS_DEMO_APP = false;
        Load("MenuScene");
        Assert.Null(Find("Buy_Button"));
    }

    [Fact]
    public void DashboardGoesToOpenFeint()
    {
        Load("MenuScene");
        // The dashboard button's call shows up in the log.
        Click("Dashboard_Button");
        Assert.True(Printed("OpenFeint: OpenDashboard()"));
    }
}
