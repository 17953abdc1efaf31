/*
 * Plays the example game through Host.Line as a user would, checking the returned screen line,
 * object positions and the "sound:" lines printed to the console. Each test starts with Begin,
 * which saves the Sound setting, points the console at this instance's writer so Heard can count
 * sounds, and loads the wanted scene after the host starts at the Menu. Put moves objects by hand
 * between lines to reach a gate or obstacle without rowing there. Engine state is static, so a
 * second Begin rebuilds the scene while Time.time, PlayerPrefs and AudioListener.volume carry
 * over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test counts only its own sounds, though a
    /// second Begin in one test keeps adding to the same writer.
    /// </summary>
    StringWriter speaker = new StringWriter();

    // Starts the game as the example does, with the Sound setting saved before
    void Begin(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int sound = 1, string scene = "Menu")
    {
        // The setting is saved before the host builds the scene, so it is already stored when the
        // scene is built.
        PlayerPrefs.SetInt("Sound", sound);
        Console.SetOut(speaker);
        Host.Start(platform);
        // The host has already loaded the Menu; this loads it again or replaces it, so every test
        // starts from a freshly built scene.
        Load(scene);
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        SceneManager.Load();
    }

    /// <summary>
    /// ToList makes every line run in order; only the last screen is returned.
    /// </summary>
    static string Play(params string[] lines) => lines.Select(Host.Line).ToList().Last();
    /// <summary>
    /// Splits on newlines and trims, so Windows line ends still match; only exact "sound: clip"
    /// lines count.
    /// </summary>
    int Heard(string clip) => speaker.ToString().Split('\n').Count(l => l.Trim() == "sound: " + clip);
    static Transform Find(string name) => GameObject.Find(name).transform;
    static Vector3 Boat => Find("Player").position;
    static float Heading => Find("Player").angle;
    static string Paddle => Find("Player").Find("Paddle").GetComponent<SpriteRenderer>().sprite.name;
    static float Volume(string name) => Find(name).GetComponent<AudioSource>().volume;
    static void Put(string name, float x, float y) => Find(name).position = new Vector3(x, y, 0);

    [Fact]
    public void MenuFadesInWithThePlatformsControlsHint()
    {
        Begin();
        Assert.Contains("fade 0.99 controls keyboard", Play(""));
        Assert.Contains("fade 0.66", Play("50"));
        Begin(RuntimePlatform.Android);
        Assert.Contains("controls touch", Play(""));
    }

    [Fact]
    public void SoundToggleIsSavedHeardAndShownAgain()
    {
        Begin(sound: 0);
        Assert.EndsWith("sound on", Play("sound", "30 up"));
        // The tuple lets one assertion check the saved setting, listener volume, title volume and
        // paddle sounds together.
        Assert.Equal((1, 1f, 0.1f, 1), (PlayerPrefs.GetInt("Sound"), AudioListener.volume, Volume("TitleFloat"), Heard("paddle")));
        Play("sound", "30 up");
        Assert.Equal((0, 0f, 0f, 1), (PlayerPrefs.GetInt("Sound"), AudioListener.volume, Volume("TitleFloat"), Heard("paddle")));
        Load("Menu");
        Assert.EndsWith("sound off", Play(""));
        Play("sound");
        Load("Level1");
        Play("");
        Assert.Equal(0.1f, Volume("LevelManager"));
    }

    [Fact]
    public void KeyboardPaddlesWithASoundOnEachStrokeAndTurns()
    {
        Begin();
        Play("50");
        string strokes = "";
        for (int i = 0; i < 60; i++)
            if (Paddle != Play("up").Split(' ')[6]) strokes += Paddle + " ";
        Assert.Equal("paddle2 paddle0 paddle1 paddle0 paddle2 ", strokes);
        Assert.Equal(3, Heard("paddle"));
        Assert.True(Boat.y > 1);
        Play("30 left");
        Assert.True(Heading > 10);
        Play("60 right");
        Assert.True(Heading < -10);
    }

    [Fact]
    public void TouchButtonsPaddleUnderAndroid()
    {
        Begin(RuntimePlatform.Android);
        Play("40 rd ld");
        Assert.Equal(0, Heading);
        Assert.True(Boat.y > 1);
        Play("20 lu");
        Assert.True(Heading < -10);
        Play("40 ru ld");
        Assert.True(Heading > 0);
    }

    [Fact]
    public void KeyboardAndTouchWorkOnlyOnTheirOwnPlatform()
    {
        Begin(RuntimePlatform.Android);
        Play("40 up left");
        Assert.Equal(0, Heading);
        Assert.True(Boat.y < 0.5);
        Begin();
        Play("40 rd", "40 rd ld");
        Assert.Equal(0, Heading);
        Assert.True(Boat.y < 0.5);
    }

    [Fact]
    public void CameraFollowsAndShakesOnContactWithOneSound()
    {
        Begin(scene: "Level1");
        // The rock is at y 20 and 1 tall, so the boat overlaps it only above y 19; from 18.9 it
        // starts just clear, and rowing up makes the contact.
        Put("Player", 2.5f, 18.9f);
        Play("10");
        Assert.Equal(Boat.y + 2, Find("Main Camera").position.y);
        Play("20 up");
        Assert.NotEqual(Boat.y + 2, Find("Main Camera").position.y);
        Assert.Equal(1, Heard("collision"));
    }

    [Fact]
    public void Level1GateZoomsFadesAndLoadsLevel1()
    {
        Begin();
        Assert.Matches("Menu .* size 4.6. fade 0.[6-9]", Play("120 up"));
        Assert.StartsWith("Level1", Play("100"));
    }

    [Fact]
    public void LevelRunsFromStartToEndThenBackToTheMenu()
    {
        Begin(scene: "Level1");
        Assert.EndsWith("timer 20.00", Play("30"));
        Assert.Contains("timer 19.", Play("60 up"));
        Assert.Contains("| LEVEL COMPLETE | Time Remaining: 1", Play("450 up"));
        Assert.Equal(1, Heard("level_complete"));
        Assert.StartsWith("Menu", Play("300"));
    }

    [Fact]
    public void GeeseChaseAndHonkWhenMiddleIsPassedEarly()
    {
        Begin(scene: "Level1");
        Assert.DoesNotContain("goose", Play("150 up"));
        Assert.Contains("goose", Play("30 up"));
        Put("Player", 0, 0);
        Play("50");
        Assert.True(Find("Goose").position.y < 5);
        Assert.True(Heard("honk") > 0);
    }

    [Fact]
    public void CurrentPushesTheBoatAndAReleasedGoose()
    {
        Begin(scene: "Level1");
        Play("60 up");
        Put("Player", 0, 10);
        Play("");
        // The current spans y 13 to 17, so the goose sits in its middle.
        Put("Goose", 0, 15);
        Put("Player", 0, 7);
        Play("20");
        Assert.True(Find("Goose").position.x > 0.05);
        Put("Player", 0, 15);
        Play("20");
        Assert.True(Boat.x > 0.05);
    }

    [Fact]
    public void OutOfTimeShowsFailureAndReloadsTheLevel()
    {
        Begin(scene: "Level1");
        Play("60 up");
        Assert.Contains("| OUT OF TIME! | Better Luck Next Time...", Play("1000"));
        Assert.Equal(1, Heard("level_failed"));
        Assert.Matches("^Level1 .* timer 20.00$", Play("300"));
    }

    [Fact]
    public void SpaceRestartsWithoutTheFadeDelayOnlyWhileTheTimerRuns()
    {
        Begin(scene: "Level1");
        Assert.Contains("size 5.00", Play("space", "10"));
        Assert.Contains("size 4.", Play("60"));
        Begin(scene: "Level1");
        Assert.Contains("size 4.9", Play("60 up", "space", "3"));
        Assert.Matches("^Level1 .* timer 20.00$", Play("250"));
    }

    [Fact]
    public void GatesKeepTheirOrder()
    {
        Begin(scene: "Level1");
        // This is the End gate, touched before Start; the timer must stay at 20.00.
        Put("Player", 0, 24);
        Assert.EndsWith("timer 20.00", Play("5"));
        Put("Player", 0, 2);
        Play("50");
        Put("Player", 0, 2);
        Assert.Contains("timer 18.", Play("10"));
        Play("500");
        Put("Player", 0, 10);
        Assert.DoesNotContain("goose", Play("10"));
    }
}
