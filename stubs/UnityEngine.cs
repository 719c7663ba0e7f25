// Stand-in for the Unity engine, which cannot run here and is not rebuilt. It holds only the members
// the game's scripts call, and Engine does the engine's part for the example and the tests: it sends
// messages by name and runs frames, Updates first, then the coroutines whose wait has run out.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Waiting> waiting = new List<Waiting>();

    /// <summary>
    /// Empties the scene, as loading a new one would.
    /// </summary>
    public static void Load()
    {
        objects.Clear();
        waiting.Clear();
    }

    /// <summary>
    /// Runs one frame of the given seconds; game time is scaled by Time.timeScale.
    /// </summary>
    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        foreach (GameObject o in objects.ToArray())
        {
            o.SendMessage("Update");
        }
        foreach (Waiting w in waiting.ToArray())
        {
            w.left -= Time.deltaTime;
            if (w.left <= 0 && w.owner.gameObject.activeSelf)
            {
                waiting.Remove(w);
                w.owner.StartCoroutine(w.routine);
            }
        }
    }
}

internal class Waiting
{
    public MonoBehaviour owner;
    public IEnumerator routine;
    public float left;
}

public class GameObject
{
    public string name;
    public string tag;
    public bool activeSelf = true;
    public Transform transform;
    List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public static GameObject Find(string name)
    {
        return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T();
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    /// <summary>
    /// Calls the method of that name, private ones included, on each component that has it.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component c in components.ToArray())
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && activeSelf)
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 eulerAngles;
    List<Transform> children = new List<Transform>();

    public void SetParent(Transform parent)
    {
        parent.children.Add(this);
    }

    public Transform GetChild(int index)
    {
        return children[index];
    }

    public void Rotate(float xAngle, float yAngle, float zAngle)
    {
        eulerAngles.x += xAngle;
        eulerAngles.y += yAngle;
        eulerAngles.z += zAngle;
    }
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// Runs the routine up to its first yield; Engine.Frame goes on with it when its wait is over.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            WaitForSeconds w = routine.Current as WaitForSeconds;
            Engine.waiting.Add(new Waiting { owner = this, routine = routine, left = w == null ? 0 : w.seconds });
        }
    }

    public static void print(object message)
    {
        System.Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Leaves the object inactive: Find no longer finds it and it gets no frames or messages.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        obj.SetActive(false);
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public struct Vector3
{
    public float x, y, z;
}

public struct Bounds
{
    public Vector3 center;
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color clear { get { return new Color(0, 0, 0, 0); } }
    public static Color red { get { return new Color(1, 0, 0, 1); } }
    public static Color green { get { return new Color(0, 1, 0, 1); } }
    public static Color blue { get { return new Color(0, 0, 1, 1); } }
}

public class Sprite
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public bool enabled = true;
}

public enum RigidbodyType2D
{
    Dynamic,
    Static
}

public class Rigidbody2D : Component
{
    public RigidbodyType2D bodyType;
}

public class Collider2D : Component
{
    public Bounds bounds { get { return new Bounds { center = transform.position }; } }
}

public class Canvas : Component
{
}

public class AudioSource : Component
{
    public bool isPlaying;

    public void Play()
    {
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }
}

public static class Time
{
    public static float deltaTime;
    public static float timeScale = 1;
}

public static class Random
{
    static System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive)
    {
        return random.Next(minInclusive, maxExclusive);
    }
}

/// <summary>
/// Keeps its values in memory for as long as the process runs.
/// </summary>
public static class PlayerPrefs
{
    static Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0)
    {
        return values.TryGetValue(key, out object v) ? (int)v : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        values[key] = value;
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        return values.TryGetValue(key, out object v) ? (float)v : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        values[key] = value;
    }
}
