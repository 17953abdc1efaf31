// The host's part: starts the game at the Menu, runs frames from typed lines and prints the screen
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Android when any argument is "android", else Windows; prints the screen after one idle
    /// frame, then one screen per typed line until input ends.
    /// </summary>
    static void Main(string[] args)
    {
        Start(args.Contains("android") ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer);
        string line = "";
        do Console.WriteLine(Line(line));
        while ((line = Console.ReadLine()) != null);
    }

    /// <summary>
    /// The builder must be set before Load calls it; LoadScene only records the name, and Load
    /// swaps the scene at once.
    /// </summary>
    public static void Start(RuntimePlatform platform)
    {
        Application.platform = platform;
        SceneManager.builder = Scenes.Build;
        SceneManager.LoadScene("Menu");
        SceneManager.Load();
    }

    // [N] [word ...]: N frames with the keys held, the touch buttons and the Sound toggle as the words say
    public static string Line(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A leading integer is the frame count, else 1: "40 up" runs 40 frames, "up" runs one, and
        // "0" runs none but still reports the screen.
        int frames = words.Length > 0 && int.TryParse(words[0], out int n) ? n : 1;
        // Axes are reassigned on every line, so held keys last only for that line's frames; with
        // both "left" and "right", right wins.
        Input.axes["Horizontal"] = words.Contains("right") ? 1 : words.Contains("left") ? -1 : 0;
        Input.axes["Vertical"] = words.Contains("up") ? 1 : 0;
        if (words.Contains("space")) Input.keysDown.Add(KeyCode.Space);
        foreach (string word in words) Find<PlayerController>("Player").MobileInput(word);
        Toggle sound = Find<Toggle>("Sound");
        if (words.Contains("sound") && sound != null)
        {
            sound.isOn = !sound.isOn;
            sound.GetComponent<TogglePlayerPref>().OnChange();
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // Keys are cleared after each frame, so "space" counts as pressed only in the first of
            // the frames.
            Input.keysDown.Clear();
        }

        // One line of what the screen shows
        Transform boat = GameObject.Find("Player").transform;
        Camera camera = Find<Camera>("Main Camera");
        // Counting from 0, the paddle sprite name is word 6, which the tests read by position;
        // fade is the Fade image's alpha clamped to 0..1.
        string screen = SceneManager.GetActiveScene().name + " boat " + At(boat) + " heading " + boat.angle.ToString("0")
            + " " + boat.Find("Paddle").GetComponent<SpriteRenderer>().sprite.name + " camera " + At(camera.transform)
            + " size " + camera.orthographicSize.ToString("0.00") + " fade " + Math.Clamp(Find<Image>("Fade").color.a, 0, 1).ToString("0.00");
        LevelController level = Find<LevelController>("LevelManager");
        if (level != null) screen += " timer " + level.timer_text.text;
        if (level != null && level.level_end.activeSelf)
            foreach (string text in new[] { "Text", "TimeRemaining" })
                screen += " | " + level.level_end.transform.Find(text).GetComponent<Text>().text.Replace('\n', ' ');
        // Geese whose SpriteRenderer is disabled are left out.
        foreach (GameObject goose in GameObject.FindGameObjectsWithTag("Goose").Where(g => g.GetComponent<SpriteRenderer>().enabled))
            screen += " goose " + At(goose.transform);
        if (Find<SpriteRenderer>("Controls") != null) screen += " controls " + Find<SpriteRenderer>("Controls").sprite?.name;
        if (Find<Toggle>("Sound") != null) screen += " sound " + (Find<Toggle>("Sound").isOn ? "on" : "off");
        return screen;
    }

    /// <summary>
    /// Gives null (default) when no active object has that name or the object lacks the component.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name) is GameObject found ? found.GetComponent<T>() : default;
    static string At(Transform t) => "(" + t.position.x.ToString("0.00") + ", " + t.position.y.ToString("0.00") + ")";
}
