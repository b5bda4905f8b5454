// Stand-in for the Unity engine: the members that the game calls, and a frame loop. Nothing moves;
// the driver delivers triggers and collisions by SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // False when null
    public static implicit operator bool(Object o) => o is not null;

    // Clones the object and its components; given a component, gives the clone's
    public static T Instantiate<T>(T original, Vector3? position = null, Quaternion? rotation = null) where T : Object
    {
        GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
        // The clone keeps the source's name and is always active, with no children copied; Unity
        // adds "(Clone)" to the name, copies the active state and clones the children.
        GameObject clone = new GameObject(source.name) { tag = source.tag };
        clone.transform.position = position ?? source.transform.position;
        clone.transform.rotation = rotation ?? source.transform.rotation;
        clone.components.AddRange(source.components.Skip(1).Select(c => c.CopyTo(clone)));
        return clone as T ?? clone.components.OfType<T>().First();
    }

    /// <summary>
    /// Removes a GameObject at once and leaves its children; Unity waits for the frame's end, takes
    /// children too and can destroy a component, which is ignored here.
    /// </summary>
    public static void Destroy(Object o) => GameObject.all.Remove(o as GameObject);

    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        all.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool CompareTag(string t) => tag == t;
    // A prefab is inactive: the frame loop, Find and Raycast skip it
    public void SetActive(bool value) => active = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => all.Find(g => g.active && g.name == name);
    /// <summary>
    /// Components without the method are skipped silently, where Unity's default logs an error when
    /// nothing receives the message.
    /// </summary>
    public void SendMessage(string method, object value) => components.ToList().ForEach(c => c.Call(method, value));

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal void Call(string method, params object[] args) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    internal Component CopyTo(GameObject g)
    {
        Component c = (Component)MemberwiseClone();
        c.gameObject = g;
        return c;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }
public class AudioSource : Behaviour { }
public class Sprite : Object { }
public class Collision { }

// A sphere round its object's position, for the ray test
public class Collider : Component
{
    public float radius = 0.5f;
}

public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localEulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
    // Along the yaw
    public Vector3 forward => new Vector3(MathF.Sin(rotation.eulerAngles.y * MathF.PI / 180), 0, MathF.Cos(rotation.eulerAngles.y * MathF.PI / 180));
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// Only adds to the new parent's list: the old parent keeps the child and null detaches
    /// nothing, unlike Unity.
    /// </summary>
    public void SetParent(Transform parent) => parent?.children.Add(this);
}

public class Rigidbody : Component
{
    public bool useGravity = true;
    public Vector3 velocity;
    /// <summary>
    /// Adds the force straight to velocity, where Unity's default mode scales it by mass and the
    /// physics step.
    /// </summary>
    public void AddForce(Vector3 force) => velocity += force;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
}

// Holds Euler angles in degrees
public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion identity => default;
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    // The nearest collider that the ray meets
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
    {
        hit = default;
        float nearest = float.MaxValue;
        foreach (Collider s in Object.FindObjectsOfType<Collider>())
        {
            Vector3 p = s.transform.position - origin;
            float t = Vector3.Dot(p, direction) / Vector3.Dot(direction, direction);
            Vector3 miss = p - direction * t;
            if (t >= 0 && t < nearest && Vector3.Dot(miss, miss) <= s.radius * s.radius)
            {
                nearest = t;
                hit.transform = s.transform;
            }
        }
        return hit.transform != null;
    }
}

public enum KeyCode { None, Space, L, P, Mouse0 }

public static class Input
{
    // What the driver holds this frame
    public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
    public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
    static HashSet<KeyCode> before = new HashSet<KeyCode>();

    internal static void EndFrame() => before = new HashSet<KeyCode>(Held);
    static KeyCode Button(string name) => name == "Fire1" ? KeyCode.Mouse0 : KeyCode.None;
    public static bool GetKey(KeyCode key) => Held.Contains(key);
    public static bool GetKeyUp(KeyCode key) => before.Contains(key) && !Held.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetButtonDown(string name) => GetKey(Button(name)) && !before.Contains(Button(name));
    public static bool GetButtonUp(string name) => GetKeyUp(Button(name));
    public static float GetAxis(string name) => Axes.GetValueOrDefault(name);
}

public static class Time
{
    public static float deltaTime;
}

public static class Engine
{
    static readonly HashSet<Component> started = new HashSet<Component>();

    // Runs Start once, then Update, on each enabled behaviour of an active object
    public static void Frame(float dt)
    {
        Time.deltaTime = dt;
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled))
        {
            if (started.Add(b))
            {
                b.Call("Start");
            }
            b.Call("Update");
        }
        Input.EndFrame();
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
}

public static class Mathf
{
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
}
