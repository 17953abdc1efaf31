// A stand-in for the Unity engine, not Unity itself: only what the game's scripts call, with a plain
// frame loop, plain 2D physics, scene loading and sound printed as lines. The host builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
}

public class GameObject : Object
{
    // The objects of the active scene
    public static List<GameObject> scene = new List<GameObject>();
    public string tag;
    public bool activeSelf = true;
    public Transform transform;
    List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public static GameObject Find(string name) => scene.Find(g => g.activeSelf && g.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeSelf && g.tag == tag).ToArray();

    // The components of type T on the active objects
    public static List<T> All<T>() => scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
            script.Call(methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

    // Calls the script's own method of that name, if it has one
    internal void Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, value == null ? null : new[] { value });
    }
}

public class Transform : Component
{
    public Vector3 position;
    public float angle; // degrees, anticlockwise
    Transform parent_transform;
    List<Transform> children = new List<Transform>();

    public Transform parent
    {
        get { return parent_transform; }
        // This only adds to the new parent's children and leaves position alone; in Unity a
        // child's world position follows its parent.
        set { parent_transform = value; value.children.Add(this); }
    }

    public Vector3 up
    {
        get { return new Vector3(-MathF.Sin(angle * MathF.PI / 180), MathF.Cos(angle * MathF.PI / 180), 0); }
        set { angle = MathF.Atan2(-value.x, value.y) * 180 / MathF.PI; }
    }

    public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    public Transform GetChild(int index) => children[index];
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
    public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public static class Mathf
{
    public static float Pow(float f, float p) => MathF.Pow(f, p);

    // Smooth noise in [0, 1]
    public static float PerlinNoise(float x, float y) => 0.5f + 0.25f * (MathF.Sin(x * 1.7f + y) + MathF.Sin(y * 2.3f - x));
}

public static class Time
{
    /// <summary>
    /// deltaTime is a fixed 0.02 here, where in Unity it varies with each frame's real length.
    /// </summary>
    public static float time, deltaTime = 0.02f, fixedDeltaTime = 0.02f;
}

public static class Random
{
    static System.Random random = new System.Random();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values are kept only in memory for the run, where Unity's PlayerPrefs persist between runs.
    /// </summary>
    static Dictionary<string, int> values = new Dictionary<string, int>();
    public static int GetInt(string key) => values.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => values[key] = value;
}

public static class AudioListener
{
    public static float volume = 1;
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public float volume = 1;
    public AudioClip clip;

    public void Play() => PlayOneShot(clip);

    // The speaker's stand-in: a line for each sound that is heard
    public void PlayOneShot(AudioClip clip)
    {
        if (volume * AudioListener.volume > 0) Console.WriteLine("sound: " + clip.name);
    }
}

public class Sprite : Object
{
}

public class SpriteRenderer : Behaviour
{
    public Sprite sprite;
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public static Camera[] allCameras => GameObject.All<Camera>().Where(c => c.enabled).ToArray();
}

// A box around the object's position, size set by the scene
public class Collider2D : Behaviour
{
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;

    internal bool Overlaps(Collider2D other)
    {
        Vector3 a = transform.position, b = other.transform.position;
        // These are axis-aligned boxes that ignore the transform's angle, where Unity's box
        // colliders turn with the object.
        return MathF.Abs(a.x - b.x) * 2 < size.x + other.size.x && MathF.Abs(a.y - b.y) * 2 < size.y + other.size.y;
    }
}

public class Collision2D
{
}

public class Rigidbody2D : Component
{
    /// <summary>
    /// Drag is fixed here and there is no gravity, where Unity's Rigidbody2D has settable drag and
    /// falls under gravity by default.
    /// </summary>
    const float drag = 1, angularDrag = 2;
    Vector2 velocity, force;
    float angularVelocity, torque;
    HashSet<Collider2D> touching = new HashSet<Collider2D>();

    public void AddForce(Vector2 f) => force = new Vector2(force.x + f.x, force.y + f.y);
    public void AddTorque(float t) => torque += t;
    /// <summary>
    /// Moves the body at once, where Unity moves it during the next physics step.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;

    public void AddRelativeForce(Vector2 f)
    {
        Vector3 up = transform.up;
        AddForce(new Vector2(f.x * up.y + f.y * up.x, f.y * up.y - f.x * up.x));
    }

    // One physics step: the forces move and turn the body, then its collider meets the others
    internal void Step(float dt)
    {
        velocity = new Vector2((velocity.x + force.x * dt) * (1 - drag * dt), (velocity.y + force.y * dt) * (1 - drag * dt));
        angularVelocity = (angularVelocity + torque * dt) * (1 - angularDrag * dt);
        transform.position += (Vector3)velocity * dt;
        transform.angle += angularVelocity * dt;
        force = new Vector2();
        torque = 0;

        Collider2D own = GetComponent<Collider2D>();
        if (own == null || !own.enabled) return;
        HashSet<Collider2D> now = new HashSet<Collider2D>();
        foreach (Collider2D other in GameObject.All<Collider2D>())
        {
            if (other == own || !other.enabled || !own.Overlaps(other)) continue;
            // Only the moving body's own scripts are told, and there are no trigger Enter or Exit
            // messages nor OnCollisionExit2D; Unity sends these messages to both objects.
            if (other.isTrigger) gameObject.SendMessage("OnTriggerStay2D", other);
            else if (!own.isTrigger)
            {
                now.Add(other);
                gameObject.SendMessage(touching.Contains(other) ? "OnCollisionStay2D" : "OnCollisionEnter2D", new Collision2D());
            }
        }
        touching = now;
    }
}

public enum KeyCode
{
    Space
}

// Set by the host: the axes held and the keys pressed this frame
public static class Input
{
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public enum RuntimePlatform
{
    WindowsEditor,
    WindowsPlayer,
    Android
}

public static class Application
{
    public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class HideInInspector : Attribute
{
}

// The frame loop that Unity's player runs
public static class Engine
{
    internal static List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();

    /// <summary>
    /// Exactly one FixedUpdate and one physics step run per frame, where Unity may run none or
    /// several.
    /// </summary>
    public static void Frame()
    {
        Time.time += Time.deltaTime;
        foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
        {
            script.started = true;
            script.Call("Start");
        }
        foreach (MonoBehaviour script in Scripts()) script.Call("FixedUpdate");
        foreach (Rigidbody2D body in GameObject.All<Rigidbody2D>()) body.Step(Time.fixedDeltaTime);
        foreach (MonoBehaviour script in Scripts()) script.Call("Update");
        foreach (var due in routines.Where(r => r.due <= Time.time).ToList())
        {
            routines.Remove(due);
            Resume(due.routine);
        }
        SceneManagement.SceneManager.Load();
    }

    static List<MonoBehaviour> Scripts() => GameObject.All<MonoBehaviour>().Where(s => s.enabled).ToList();

    // Runs a coroutine to its next yield
    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }
}
