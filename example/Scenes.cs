// The host's part: the scenes that Unity would load, built from the game's own scripts
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Called by SceneManager.Load after the old objects are cleared; every scene gets an opaque
    /// black Fade image, the boat and a camera following it, then either the menu's objects or a
    /// level's.
    /// </summary>
    public static void Build(string scene)
    {
        new GameObject("Fade").AddComponent<Image>().color = new Color(0, 0, 0, 1);
        PlayerController player = Player();
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        CameraController follow = camera.gameObject.AddComponent<CameraController>();
        follow.target = player.gameObject;
        // The tests expect a still camera to sit at the boat's y plus this 2.
        follow.y_adjust = 2;
        follow.amplitude = 20;
        follow.frequency = 10;
        player.main_camera = camera;

        if (scene == "Menu")
        {
            GameObject title = new GameObject("TitleFloat");
            title.AddComponent<MenuController>();
            title.AddComponent<AudioSource>();
            GameObject sound = new GameObject("Sound");
            sound.AddComponent<Toggle>();
            sound.AddComponent<TogglePlayerPref>().setting = "Sound";
            GameObject hint = new GameObject("Controls");
            hint.AddComponent<SpriteRenderer>();
            ControlsFloat controls = hint.AddComponent<ControlsFloat>();
            controls.pc = new Sprite { name = "keyboard" };
            controls.m = new Sprite { name = "touch" };
            // This is a trigger 4 by 2 at (0, 6): the boat (0.5 by 1) overlaps it once |dx| < 2.25
            // and |dy| < 1.5, so rowing straight up reaches it when the boat's centre passes y
            // 4.5.
            Box("Level1", 0, 6, 4, 2, true);
            return;
        }

        // The menu returned early, so only level scenes have a LevelManager and the screen's timer
        // part.
        GameObject manager = new GameObject("LevelManager");
        manager.AddComponent<AudioSource>();
        LevelController level = manager.AddComponent<LevelController>();
        level.time_limit = 20;
        level.fade_delay = 1;
        level.level_complete = new AudioClip { name = "level_complete" };
        level.level_failed = new AudioClip { name = "level_failed" };
        level.timer_text = new GameObject("Timer").AddComponent<Text>();
        level.level_end = new GameObject("LevelEnd");
        // Inactive, so GameObject.Find skips it; its two text children are reached through its
        // transform.
        level.level_end.SetActive(false);
        Child("Text", level.level_end).AddComponent<Text>();
        Child("TimeRemaining", level.level_end).AddComponent<Text>();

        // Gates run up the y axis, each 20 wide: Start at 2, Middle at 10, the current from 13 to
        // 17, a solid rock spanning x 1.5 to 3.5 around y 20, and End at 24.
        Box("Start", 0, 2, 20, 1, true);
        Box("Middle", 0, 10, 20, 1, true);
        GameObject flow = Box("FlowZone", 0, 15, 20, 4, true);
        flow.tag = "FlowZone";
        // Sets angle to atan2(-1, 0) = -90 degrees, so the zone's up reads back as (1, 0); the
        // tests expect it to push along +x.
        flow.transform.up = new Vector3(1, 0, 0);
        Box("Rock", 2.5f, 20, 2, 1, false);
        Box("End", 0, 24, 20, 1, true);

        GameObject goose = Box("Goose", 5, 12, 0.6f, 0.6f, false);
        goose.tag = "Goose";
        goose.AddComponent<Rigidbody2D>();
        goose.AddComponent<SpriteRenderer>();
        Child("Wings", goose).AddComponent<SpriteRenderer>();
        goose.AddComponent<AudioSource>().clip = new AudioClip { name = "honk" };
        goose.AddComponent<GooseController>().target = player.gameObject;
    }

    static PlayerController Player()
    {
        GameObject boat = Box("Player", 0, 0, 0.5f, 1, false);
        boat.AddComponent<Rigidbody2D>();
        boat.AddComponent<AudioSource>();
        PlayerController player = boat.AddComponent<PlayerController>();
        player.acc_mult = 4;
        player.rot_mult = 200;
        player.paddle_delay = 0.2f;
        player.flow_rate = 3;
        player.paddle_sprites = new[] { new Sprite { name = "paddle0" }, new Sprite { name = "paddle1" }, new Sprite { name = "paddle2" } };
        player.paddle_sound = new AudioClip { name = "paddle" };
        player.collision_sound = new AudioClip { name = "collision" };
        Child("Paddle", boat).AddComponent<SpriteRenderer>().sprite = player.paddle_sprites[0];
        return player;
    }

    /// <summary>
    /// The collider is a box of width by height centred on (x, y); trigger boxes give
    /// OnTriggerStay2D to bodies inside them instead of collisions.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger)
    {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(x, y, 0);
        Collider2D collider = box.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Registers the child with its parent so Transform.Find can reach it.
        child.transform.parent = parent.transform;
        return child;
    }
}
