// A stand-in for the Unity engine, not Unity: the members that the scripts and the host call, and the frame that runs them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);
    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 left => new Vector2(-1, 0);
    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public struct Bounds
{
    public Vector3 center, size;
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
}

public class SerializeField : Attribute
{
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Time
{
    internal static int frames;
    internal static float time => frames * fixedDeltaTime;
    public static float fixedDeltaTime => 0.02f;
    /// <summary>
    /// Always 0.02 in this stub, unlike Unity, where deltaTime is the measured length of the last
    /// frame.
    /// </summary>
    public static float deltaTime => fixedDeltaTime;
}

public static class Input
{
    internal static readonly Dictionary<string, float> axes = new();
    /// <summary>
    /// Any axis name gives 0 when not set this frame; Unity instead throws for a name not set up in
    /// its input settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    // The host's: the value of an axis for this frame.
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
}

public class Sprite
{
    public string name;
}

public class GameObject
{
    public string name;
    public int layer;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public GameObject gameObject => this;
    public Transform transform => GetComponent<Transform>();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

    /// <summary>
    /// A method that no component has is skipped silently here, unlike Unity, whose default
    /// SendMessage logs an error when there is no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var component in components.ToArray())
        {
            Engine.Send(component, methodName, value);
        }
    }

    public static GameObject Find(string name) => Engine.scene.Find(o => o.name == name);
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
        copy.components.Clear();
        foreach (var component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        return copy;
    }

    /// <summary>
    /// Removes the object at once, unlike Unity, which destroys it only after the current Update
    /// loop.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);
}

public class Transform : Component
{
    public Vector3 position;
    public void Translate(Vector3 translation) => position += translation;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class MonoBehaviour : Component
{
    internal bool hadStart;

    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

    public void CancelInvoke(string methodName = null) => Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == (methodName ?? i.method));
}

// The host's: the objects of the active scene, and one frame of Time.fixedDeltaTime.
public static class Engine
{
    public static readonly List<GameObject> scene = new();
    internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new();

    public static void Frame()
    {
        Time.frames++;
        var behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (var behaviour in behaviours.Where(b => !b.hadStart))
        {
            behaviour.hadStart = true;
            Send(behaviour, "Start");
        }
        behaviours.ForEach(b => Send(b, "FixedUpdate"));
        Physics2D.Simulate(Time.fixedDeltaTime);
        behaviours.ForEach(b => Send(b, "Update"));
        foreach (var due in invokes.FindAll(i => i.time <= Time.time + 0.001f))
        {
            invokes.Remove(due);
            Send(due.behaviour, due.method);
        }
        Input.axes.Clear();
    }

    internal static void Send(Component component, string methodName, object value = null)
    {
        var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null && scene.Contains(component.gameObject))
        {
            method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}
