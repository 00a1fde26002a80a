// Stand-in for the Unity engine, not its code: the members that src/ calls, and the engine's part that a host
// drives (scenes by name, fields set before Awake, the frame, input, a physics step). No gravity or rendering.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;
using N = System.Numerics;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class HeaderAttribute(string header) : Attribute;

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
}

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

    /// <summary>
    /// Only a GameObject can be destroyed here and a component fails the cast, unlike Unity, which
    /// removes just that component; in both, removal waits until the frame's updates are done.
    /// </summary>
    public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

    /// <summary>
    /// The clone is a new empty object with "(Clone)" added to the name and none of the original's
    /// components or children, unlike Unity, which copies the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent) => new(original.name + "(Clone)", parent);
}

public class ScriptableObject : Object { }

public class GameObject : Object
{
    public readonly List<Component> components = [];
    public readonly Transform transform;
    public int layer;
    public bool activeSelf { get; private set; } = true;

    // A root joins the scene being loaded, if any.
    public GameObject(string name, Transform parent = null)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        transform.parent = parent;
        (parent?.children ?? SceneManager.building?.roots)?.Add(transform);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>(object fields = null) where T : Component, new()
    {
        var component = new T { gameObject = this };
        foreach (var field in fields?.GetType().GetProperties() ?? [])
        {
            typeof(T).GetField(field.Name, Engine.members).SetValue(component, field.GetValue(fields));
        }
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class Transform : Component, IEnumerable
{
    public Transform parent;
    public readonly List<Transform> children = [];
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
    }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 up => rotation * Vector3.up;
    public int childCount => children.Count;

    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static float Angle(Vector3 from, Vector3 to) => MathF.Acos(Math.Clamp(Dot(from, to) / MathF.Sqrt(Dot(from, from) * Dot(to, to)), -1, 1)) * 180 / MathF.PI;
    public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal) => vector - planeNormal * (Dot(vector, planeNormal) / Dot(planeNormal, planeNormal));

    public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
}

public struct Quaternion
{
    N.Quaternion q;

    public static Quaternion Euler(float x, float y, float z) => new() { q = N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180) };

    public Quaternion Inverse() => new() { q = N.Quaternion.Inverse(q) };

    public static Quaternion operator *(Quaternion a, Quaternion b) => new() { q = a.q * b.q };

    public static Vector3 operator *(Quaternion a, Vector3 v)
    {
        var r = N.Vector3.Transform(new(v.x, v.y, v.z), a.q);
        return new(r.X, r.Y, r.Z);
    }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;

    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
}

public struct RaycastHit
{
    public Vector3 normal;
    public Transform transform;
}

public class BoxCollider : Component
{
    public Vector3 size;
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

    // The nearest box on the mask's layers; a box that the ray starts inside is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
    {
        hitInfo = default;
        // The default mask of -1 tests every layer, unlike Unity's default, which leaves out the
        // Ignore Raycast layer; only box colliders are tested.
        foreach (var box in Engine.Active<BoxCollider>().Where(b => (layerMask >> b.gameObject.layer & 1) == 1))
        {
            var back = box.transform.rotation.Inverse();
            float[] o = Axes(back * (origin - box.transform.position)), d = Axes(back * direction), half = Axes(box.size * 0.5f), normal = [0, 0, 0];
            float near = 0, far = maxDistance;
            int face = -1;
            for (int i = 0; i < 3; i++)
            {
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                (near, face) = Math.Min(t1, t2) > near ? (Math.Min(t1, t2), i) : (near, face);
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (face >= 0 && near <= far)
            {
                normal[face] = -Math.Sign(d[face]);
                maxDistance = near;
                hitInfo = new() { normal = box.transform.rotation * new Vector3(normal[0], normal[1], normal[2]), transform = box.transform };
            }
        }
        return hitInfo.transform != null;
    }

    static float[] Axes(Vector3 v) => [v.x, v.y, v.z];
}

public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float drag;

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
}

public class Camera : Component
{
    public float fieldOfView = 60;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = [];

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public enum KeyCode { Space, Escape, LeftShift, Mouse0, Mouse1 }

public static class Input
{
    internal static HashSet<KeyCode> held = [], before = [];
    internal static Dictionary<string, float> axes = [];

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetKeyDown(KeyCode key) => GetKey(key) && !before.Contains(key);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = [];

    /// <summary>
    /// Values stay in memory for this run only, unlike Unity, which keeps PlayerPrefs between
    /// sessions.
    /// </summary>
    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
}

public static class Resources
{
    public static readonly Dictionary<string, GameObject[]> assets = [];

    /// <summary>
    /// A path with no entry throws here, unlike Unity, which returns an empty array.
    /// </summary>
    public static T[] LoadAll<T>(string path) => assets[path].OfType<T>().ToArray();
}

// A frame with the input held in it; a routine goes on a frame after it yields.
public static class Engine
{
    internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> doomed = [];
    internal static readonly List<IEnumerator> routines = [];

    public static List<T> Active<T>(IEnumerable<Scene> scenes = null) => (scenes ?? SceneManager.loaded).SelectMany(s => s.roots).SelectMany(Tree).SelectMany(t => t.gameObject.components).OfType<T>().ToList();

    static IEnumerable<Transform> Tree(Transform t) => t.gameObject.activeSelf ? t.children.SelectMany(Tree).Prepend(t) : [];

    internal static void Call(string method, IEnumerable<Scene> scenes = null, bool once = false)
    {
        foreach (var behaviour in Active<MonoBehaviour>(scenes).Where(b => !(once && b.started)))
        {
            behaviour.started |= once;
            if (behaviour.GetType().GetMethod(method, members)?.Invoke(behaviour, null) is IEnumerator routine && routine.MoveNext())
            {
                routines.Add(routine);
            }
        }
    }

    public static void Frame(IEnumerable<KeyCode> held, Dictionary<string, float> axes)
    {
        (Input.before, Input.held, Input.axes) = (Input.held, held.ToHashSet(), axes);
        SceneManager.LoadPending();
        // Every routine resumes one frame after each yield, whatever it yields, and before Start
        // and the updates. Unity instead waits on instructions such as WaitForSeconds and resumes
        // a yield of null after Update.
        routines.RemoveAll(r => !r.MoveNext());
        Call("Start", once: true);
        // Exactly one FixedUpdate and one 0.02 s step of drag and motion run each frame, unlike
        // Unity, where the number of fixed steps follows the time elapsed.
        Call("FixedUpdate");
        foreach (var body in Active<Rigidbody>())
        {
            body.velocity *= Math.Max(0, 1 - body.drag * 0.02f);
            body.transform.position += body.velocity * 0.02f;
        }
        Call("Update");
        foreach (var go in doomed)
        {
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            SceneManager.loaded.ForEach(s => s.roots.Remove(go.transform));
        }
        doomed.Clear();
    }
}
