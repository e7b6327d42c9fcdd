// Stand-in for the Unity engine: only the members that the game's scripts and the start call.
// Nothing is drawn; Host plays frames as Unity's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        // Only the object and its own components are copied, unlike Unity, which also clones every
        // child under the transform. Awake waits for the next played frame instead of running
        // during the call as Unity does for an active object.
        GameObject copy = new GameObject(source.name + "(Clone)");
        copy.tag = source.tag;
        copy.SetActive(source.activeSelf);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Dictionary<object, object> counterpart = new Dictionary<object, object>();
        counterpart[source] = copy;
        counterpart[source.transform] = copy.transform;
        foreach (Component component in source.components.Where(c => !(c is Transform)))
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
            counterpart[component] = clone;
        }
        // A field that points at the original's own object or components points at the copy's.
        foreach (Component clone in copy.components)
        {
            for (Type type = clone.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Host.flags | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    if (value != null && counterpart.ContainsKey(value))
                        field.SetValue(clone, counterpart[value]);
                }
            }
        }
        return (T)counterpart[original];
    }

    // As in Unity, the object leaves the scene at the end of the frame, or t seconds later.
    public static void Destroy(Object obj, float t = 0)
    {
        // Only a GameObject can be passed here, unlike Unity, where destroying a component removes
        // just that component. The object's children stay in Host.objects, whereas Unity destroys
        // them with their parent.
        GameObject gameObject = (GameObject)obj;
        Host.Schedule(t, () =>
        {
            gameObject.transform.SetParent(null);
            Host.objects.Remove(gameObject);
        });
    }
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
        {
            // An object with no such method is skipped silently, unlike Unity, whose default
            // options log an error when nothing receives the message.
            behaviour.GetType().GetMethod(methodName, Host.flags)?.Invoke(behaviour, new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
        get { return gameObject.transform; }
    }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component, IEnumerable
{
    public Vector3 position;
    public Quaternion rotation;
    Transform parent;
    List<Transform> children = new List<Transform>();

    // Positions are kept as world positions and no layout runs, so both forms keep them.
    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
    }

    public IEnumerator GetEnumerator()
    {
        return children.GetEnumerator();
    }
}

public class MonoBehaviour : Component
{
    public bool enabled = true;

    public void Invoke(string methodName, float time)
    {
        MethodInfo method = GetType().GetMethod(methodName, Host.flags, null, Type.EmptyTypes, null);
        Host.Schedule(time, () => method.Invoke(this, null));
    }

    // Runs the routine at once up to its first yield; it resumes after each WaitForSeconds.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // The routine keeps running after its object is deactivated or destroyed, unlike
            // Unity, which stops it then.
            Host.Schedule(wait != null ? wait.seconds : Host.step, () => StartCoroutine(routine));
        }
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

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }
}

// Keeps its Euler angles, so that a rotation can be read back; no rotation is computed.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion identity;

    public static Quaternion Euler(float x, float y, float z)
    {
        return new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }
}

// Nothing is drawn, so a colour holds nothing.
public struct Color
{
    public static Color blue;
    public static Color red;
}

public class Material : Object
{
}

public class Sprite : Object
{
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material;
    public int sortingOrder;
}

public class SpriteRenderer : Renderer
{
}

public class LineRenderer : Renderer
{
    Vector3[] positions = new Vector3[0];

    public int positionCount
    {
        get { return positions.Length; }
    }

    public void SetColors(Color start, Color end)
    {
    }

    public void SetWidth(float start, float end)
    {
    }

    public void SetVertexCount(int count)
    {
        Array.Resize(ref positions, count);
    }

    public void SetPositions(Vector3[] positions)
    {
        Array.Copy(positions, this.positions, Math.Min(positions.Length, this.positions.Length));
    }

    public Vector3 GetPosition(int index)
    {
        return positions[index];
    }
}

public class Animation : Component
{
    // The clips played, in order; the last one is playing.
    public List<string> played = new List<string>();

    public void Play(string animation)
    {
        played.Add(animation);
    }
}

public class Collider2D : Component
{
}

public static class Random
{
    static System.Random random = new System.Random();

    public static float Range(float minInclusive, float maxInclusive)
    {
        // NextDouble stays below 1, so maxInclusive itself is never returned, unlike Unity's float
        // Range, which can return it.
        return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

// Not Unity's API: the host's part, which plays frames as Unity's player loop does.
public static class Host
{
    public const float step = 0.02f;
    internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static List<GameObject> objects = new List<GameObject>();
    static List<(double due, Action action)> timers = new List<(double, Action)>();
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    static double time;

    // Empties the scene, so that the objects built next are the loaded one.
    public static void Reset()
    {
        objects.Clear();
        timers.Clear();
        started.Clear();
        time = 0;
        SceneManager.active = new Scene();
    }

    // Plays frames of one step each for the given seconds, and one frame at the least.
    public static void Play(float seconds)
    {
        for (int frame = 0; frame == 0 || frame < Math.Round(seconds / step); frame++)
        {
            time += step;
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            List<MonoBehaviour> fresh = behaviours.Where(b => started.Add(b)).ToList();
            fresh.ForEach(b => Call(b, "Awake"));
            fresh.ForEach(b => Call(b, "Start"));
            behaviours.ForEach(b => Call(b, "Update"));
            while (timers.Count > 0 && timers[0].due <= time + 1e-6)
            {
                Action action = timers[0].action;
                timers.RemoveAt(0);
                action();
            }
        }
    }

    internal static void Schedule(float seconds, Action action)
    {
        double due = time + seconds;
        timers.Insert(timers.FindLastIndex(t => t.due <= due) + 1, (due, action));
    }

    static void Call(MonoBehaviour behaviour, string methodName)
    {
        behaviour.GetType().GetMethod(methodName, flags, null, Type.EmptyTypes, null)?.Invoke(behaviour, null);
    }
}
