// A plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static List<GameObject> objects = new();
    public static Action<int> layout;
    public static bool quit;
    internal static List<(IEnumerator routine, double at)> coroutines = new();
    static HashSet<GameObject> started = new();

    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.timeAsDouble += deltaTime;
        var scene = objects.ToList();
        scene.Where(started.Add).ToList().ForEach(o => Send(o, "Start"));
        scene.ForEach(o => Send(o, "Update"));
        foreach (var c in coroutines.ToList().Where(c => c.at <= Time.timeAsDouble && coroutines.Remove(c)))
            Resume(c.routine);
        var colliders = Components<Collider>();
        // OnTriggerEnter is sent on every frame two colliders overlap, unlike Unity, which sends
        // it only when the overlap begins.
        foreach (Collider a in colliders)
            foreach (Collider b in colliders.Where(b => a != b && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius))
                Send(a.gameObject, "OnTriggerEnter", b);
        Input.pressed.Clear();
    }

    internal static List<T> Components<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

    static void Send(GameObject o, string message, params object[] args)
    {
        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
            if (objects.Contains(o))
                b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }

    internal static void Resume(IEnumerator routine)
    {
        // A yield of null throws here on .seconds, unlike Unity, where it waits one frame.
        if (routine.MoveNext())
            coroutines.Add((routine, Time.timeAsDouble + ((WaitForSeconds)routine.Current).seconds));
    }
}

public class GameObject
{
    public string tag;
    public bool activeSelf = true;
    internal List<Component> components = new();

    public GameObject(string tag = "Untagged", Transform parent = null)
    {
        this.tag = tag;
        AddComponent<Transform>().parent = parent;
        Engine.objects.Add(this);
    }

    public Transform transform => GetComponent<Transform>();
    /// <summary>
    /// Only sets the flag: Step still sends Update to inactive objects, unlike Unity, which skips
    /// them.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public static GameObject Instantiate(GameObject original)
    {
        GameObject clone = new(original.tag);
        clone.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        clone.components.ForEach(c => c.gameObject = clone);
        return clone;
    }

    /// <summary>
    /// Removes the object at once, unlike Unity, which destroys it after the current frame.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
    public static T FindObjectOfType<T>() => Engine.Components<T>().FirstOrDefault();
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public record WaitForSeconds(float seconds);

public enum Space { World }

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.Identity;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        // The value is stored as the local position even when there is a parent, unlike Unity,
        // which converts a world position into the parent's space.
        set => localPosition = value;
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = value;
    }

    public Vector3 forward => rotation * Vector3.UnitZ;
    public Vector3 right => rotation * Vector3.UnitX;
    public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
}

public class Collider : Component
{
    public float radius = 0.5f;
}

public class CharacterController : Collider
{
    /// <summary>
    /// Moves without any collision, unlike Unity's CharacterController.
    /// </summary>
    public void Move(Vector3 motion) => transform.position += motion;
}

public record struct Ray(Vector3 origin, Vector3 direction);

public record struct RaycastHit(Collider collider);

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = new RaycastHit(Engine.Components<Collider>().Select(c => (c, to: c.transform.position - ray.origin))
            .Where(h => h.to.Length() > h.c.radius && Vector3.Dot(h.to, ray.direction) > 0 && Vector3.Cross(h.to, ray.direction).Length() <= h.c.radius)
            .OrderBy(h => h.to.Length()).FirstOrDefault().c);
        return hit.collider != null;
    }
}

public enum KeyCode { R }

public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static HashSet<object> pressed = new();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    public static bool GetMouseButtonDown(int button) => pressed.Contains(button);
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public class Animation : Component
{
    public float length;
    double stopsAt;
    public bool isPlaying => Time.timeAsDouble < stopsAt;
    public void Play() => stopsAt = Time.timeAsDouble + length;
}

public record struct Keyframe(float time, float value);

public class AnimationCurve(Keyframe start, Keyframe end)
{
    public float Evaluate(float time) => start.value + (end.value - start.value) * Math.Clamp((time - start.time) / (end.time - start.time), 0, 1);
}

public record AudioClip(string name);

public class AudioSource : Component
{
    public List<string> played = new();
    public void PlayOneShot(AudioClip clip) => played.Add(clip.name);
}

public static class Time
{
    public static float deltaTime;
    public static double timeAsDouble;
}

public static class Mathf
{
    extension(Vector3 v)
    {
        public float x => v.X;
        public float y => v.Y;
        public float z => v.Z;
        public Vector3 normalized => v == default ? v : Vector3.Normalize(v);
        public static Vector3 up => Vector3.UnitY;
    }

    extension(Quaternion)
    {
        public static Quaternion Euler(float x, float y, float z) => Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);
        public static Quaternion Euler(Vector3 euler) => Quaternion.Euler(euler.X, euler.Y, euler.Z);
        public static Quaternion LookRotation(Vector3 f) => Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.X, f.Z), -MathF.Atan2(f.Y, MathF.Sqrt(f.X * f.X + f.Z * f.Z)), 0);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.Transform(v, q);
    }

    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    /// <summary>
    /// The maximum is exclusive here, unlike Unity's float Range, which can return max.
    /// </summary>
    public static float Range(float min, float max) => min + (max - min) * System.Random.Shared.NextSingle();
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

public class SerializeField : Attribute;

public class RequireComponent(Type requiredComponent) : Attribute;
