// A plain stand-in for the Unity engine, not Unity: only what the scripts and the example call. The host lays
// out scenes with Engine.Add and plays frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public Vector2 normalized { get { float length = (float)Math.Sqrt(x * x + y * y); return length > 0 ? this * (1 / length) : this; } }
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y;
    /// <summary>
    /// This Vector3 has no z and its constructor drops it; Unity's Vector3 keeps z.
    /// </summary>
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; }
}

public struct Quaternion { }

public class SerializeField : Attribute { }

public static class Time
{
    /// <summary>
    /// Fixed at 0.01 here; in Unity it varies with each frame's real duration.
    /// </summary>
    public static float deltaTime => 0.01f;
}

public static class Input
{
    // Set by the host before a frame; a button is an axis that is not 0 while held.
    public static Dictionary<string, float> axes = new();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
}

public static class Random
{
    static System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class PlayerPrefs
{
    static Dictionary<string, float> floats = new();
    public static float GetFloat(string key) => floats.GetValueOrDefault(key);
    public static void SetFloat(string key, float value) => floats[key] = value;
    public static void DeleteAll() => floats.Clear();
}

public class Object
{
    /// <summary>
    /// Returns nothing and ignores the rotation; Unity's Instantiate returns the clone and applies
    /// the rotation.
    /// </summary>
    public static void Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = (GameObject)original.MemberwiseClone();
        clone.components = original.components.Select(component => (Component)component.MemberwiseClone()).ToList();
        clone.components.ForEach(component => component.gameObject = clone);
        clone.transform.position = position;
        Engine.Add(clone);
    }

    public static void Destroy(GameObject obj)
    {
        // Removes the object at once and sends only OnDisable; Unity delays destruction to the end
        // of the current frame and also calls OnDestroy.
        Engine.scene.Remove(obj);
        Engine.Send(obj, "OnDisable");
    }
}

public class GameObject : Object
{
    public string name, tag;
    public int layer;
    internal List<Component> components = new();
    internal bool started;
    public GameObject(string name) { this.name = name; AddComponent<Transform>(); }
    public Transform transform => GetComponent<Transform>();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(go => go.name == name);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    Vector3 ownPosition;
    public Transform parent;
    public Quaternion rotation;
    public Vector3 eulerAngles;
    // A child sits at its parent's position.
    public Vector3 position { get => parent != null ? parent.position : ownPosition; set => ownPosition = value; }
    public Transform Find(string name) => Engine.scene.FirstOrDefault(go => go.transform.parent == this && go.name == name)?.transform;
}

public class Rigidbody2D : Component
{
    public Vector2 position => transform.position;
    /// <summary>
    /// Moves at once; Unity applies MovePosition at the next physics step.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;
}

public class Animator : Component
{
    Dictionary<string, bool> parameters = new();
    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);
}

public struct ContactFilter2D
{
    public int layerMask;
}

public class Collider2D : Component
{
    public bool isTrigger;
    // Each shape is a box of these half sizes with corners rounded by this radius.
    internal virtual Vector2 halfSize => default;
    internal virtual float roundRadius => 0;

    internal bool Touches(Collider2D other)
    {
        Vector2 a = transform.position, b = other.transform.position;
        float gapX = Math.Max(Math.Abs(a.x - b.x) - halfSize.x - other.halfSize.x, 0);
        float gapY = Math.Max(Math.Abs(a.y - b.y) - halfSize.y - other.halfSize.y, 0);
        float radius = roundRadius + other.roundRadius;
        return gapX * gapX + gapY * gapY <= radius * radius;
    }

    public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
    {
        var found = Engine.Colliders().Where(other => other != this && (contactFilter.layerMask & 1 << other.gameObject.layer) != 0 && Touches(other)).Take(results.Length).ToArray();
        found.CopyTo(results, 0);
        return found.Length;
    }
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
    internal override float roundRadius => radius;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);
    internal override Vector2 halfSize => size * 0.5f;
}

public static class Engine
{
    // The host lays out each scene, by build index, as the editor's saved scenes would.
    public static Action[] scenes;
    public static List<GameObject> scene = new();
    internal static int activeScene, nextScene = -1;
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Add(GameObject go)
    {
        scene.Add(go);
        Send(go, "OnEnable");
    }

    public static void Load(int sceneBuildIndex)
    {
        scene.ToList().ForEach(go => Send(go, "OnDisable"));
        scene.Clear();
        activeScene = sceneBuildIndex;
        nextScene = -1;
        scenes[sceneBuildIndex]();
    }

    public static void Frame()
    {
        var objects = scene.ToList();
        foreach (var go in objects.Where(go => !go.started))
        {
            go.started = true;
            Send(go, "Start");
        }
        objects.ForEach(go => Send(go, "Update"));

        // Two colliders begin to touch, one a trigger and one object with a Rigidbody2D: both objects hear.
        var colliders = Colliders().ToList();
        var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b)))
            .Where(p => (p.a.isTrigger || p.b.isTrigger) && (p.a.GetComponent<Rigidbody2D>() ?? p.b.GetComponent<Rigidbody2D>()) != null && p.a.Touches(p.b))
            .ToHashSet();
        // Only entering is reported; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
        foreach (var (a, b) in now.Except(touching))
        {
            Send(a.gameObject, "OnTriggerEnter2D", b);
            Send(b.gameObject, "OnTriggerEnter2D", a);
        }
        touching = now;
        if (nextScene >= 0)
        {
            Load(nextScene);
        }
    }

    internal static IEnumerable<Collider2D> Colliders() => scene.SelectMany(go => go.components.OfType<Collider2D>());

    // Calls the scripts' method of that name, private too; what it throws is printed and the frame goes on.
    internal static void Send(GameObject go, string message, params object[] args)
    {
        foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
        {
            try { script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }
}
