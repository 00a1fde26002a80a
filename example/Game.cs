// Plays the Unity engine's part: builds each scene's objects with their serialized fields set, runs a frame
// for each line read and prints what the jobs change.
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Array order is the pick index: the pickers' Weapon assets and the Resources entries follow
    /// it, so index 1 is Shotgun or Revolver.
    /// </summary>
    static readonly string[] primaries = ["Rifle", "Shotgun", "Sniper"], secondaries = ["Pistol", "Revolver"];
    /// <summary>
    /// Maps a scene name to its reporter. A scene's builder stores one each time that scene loads,
    /// and Step calls the reporter of every loaded scene.
    /// </summary>
    static readonly Dictionary<string, Func<string>> reports = [];

    public static void Main()
    {
        Start();
        // The first pass takes an empty line, so one frame runs with no input and loads the
        // Customization scene that LoadScene only queued; the loop ends when input does.
        for (var line = ""; line != null; line = Console.ReadLine())
        {
            Console.WriteLine(Step(line));
        }
    }

    public static void Start()
    {
        // These objects are made while no scene is being built, so they join no scene's roots and
        // frames never run or report them; only Resources.LoadAll reaches them.
        Resources.assets["Primary"] = primaries.Select(n => new GameObject(n)).ToArray();
        Resources.assets["Secondary"] = secondaries.Select(n => new GameObject(n)).ToArray();
        Scene("Customization", () =>
        {
            var laser = new GameObject("Laser");
            laser.SetActive(false);
            var customization = new GameObject("Customization").AddComponent<WeaponCustomization>(new { LaserObj = laser });
            return () => $"laser {On(laser)}, Laser {customization.Laser}";
        });
        Scene("Lobby", () => Picker<PrimaryChanger>(primaries));
        Scene("SecondarySelect", () => Picker<SecondaryChanger>(secondaries));
        Scene("Room", () =>
        {
            new GameObject("LoadMainScene").AddComponent<LoadMainScene>();
            Box("Ground", new(0, -0.5f, 0), new(20, 1, 20));
            // The centre (1, 0, 0) plus the 20° turn of (5, -0.5, 0) puts the slope's upper left
            // edge at (1, 0), where it meets the Ground's top at y 0.
            Box("Slope", new Vector3(1, 0, 0) + Quaternion.Euler(0, 0, 20) * new Vector3(5, -0.5f, 0), new(10, 1, 20), 20);
            // Each body is 1 by 2 by 1, so at y 1 its bottom rests on the ground's top at y 0.
            Func<string> local = Player("local", new(0, 1, 0), true), remote = Player("remote", new(0, 1, 5), false);
            return () => $"cursor {Cursor.lockState} visible {Cursor.visible} | {local()} | {remote()}";
        });
        Scene("Main", () =>
        {
            GameObject[] roots = [new("Environment"), new("Lighting")];
            return () => $"roots shown {roots.Count(r => r.activeSelf)} of 2";
        });
        SceneManager.LoadScene("Customization");
    }

    // A line naming a behaviour's public method calls it, as a button would; another is the input held.
    public static string Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The call goes to the first active behaviour, in scene and hierarchy order, that has a
        // public method named by the first word; an empty line names no method.
        var call = Engine.Active<MonoBehaviour>()
            .Select(b => (b, m: b.GetType().GetMethod(words.FirstOrDefault() + "")))
            .FirstOrDefault(c => c.m != null);
        if (call.m != null)
        {
            // Later words are converted to the parameters in order, so "ChangeSriptableObject -1"
            // passes -1. Clearing words then makes that frame one with no input held.
            call.m.Invoke(call.b, call.m.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray());
            words = [];
        }
        // Words with = become axes, with an underscore standing for the space that would split the
        // word: "Mouse_ScrollWheel=1" sets "Mouse ScrollWheel" to 1. Other words must be KeyCode
        // names or parsing throws.
        var axes = words.Select(w => w.Split('=')).Where(a => a.Length == 2).ToDictionary(a => a[0].Replace('_', ' '), a => float.Parse(a[1]));
        Engine.Frame(words.Where(w => !w.Contains('=')).Select(Enum.Parse<KeyCode>), axes);
        return string.Join(" || ", SceneManager.loaded.Select(s => (s == SceneManager.GetActiveScene() ? "*" : "") + s.name + ": " + reports[s.name]()));
    }

    static void Scene(string name, Func<Func<string>> build) => SceneManager.builders[name] = () => reports[name] = build();

    static Func<string> Picker<T>(string[] names) where T : MonoBehaviour, new()
    {
        var text = new GameObject("WeaponName").AddComponent<Text>();
        var display = new GameObject("WeaponDisplay").AddComponent<WeaponDisplay>(new { mapName = text });
        var weapons = names.Select(n => new Weapon { weaponName = n }).ToArray<ScriptableObject>();
        new GameObject(typeof(T).Name).AddComponent<T>(new { scriptableObjects = weapons, weaponDisplay = display });
        return () => "weapon " + text.text;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, float tilt = 0)
    {
        var box = new GameObject(name);
        box.transform.position = position;
        box.transform.rotation = Quaternion.Euler(0, 0, tilt);
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    static Func<string> Player(string name, Vector3 position, bool isLocalPlayer)
    {
        var body = Box(name, position, new(1, 2, 1));
        // Layer 8 is the only bit in the layermask given to WeaponSystem, so the stub's raycast
        // there tests player bodies and skips Ground and Slope on layer 0.
        body.layer = 8;
        var identity = body.AddComponent<NetworkIdentity>();
        identity.isLocalPlayer = isLocalPlayer;
        var rb = body.AddComponent<Rigidbody>();
        var cam = new GameObject("Camera", body.transform);
        cam.transform.localPosition = new(0, 0.6f, 0);
        var camera = cam.AddComponent<Camera>();
        var anchor = new GameObject("WeaponPosition", cam.transform).transform;
        anchor.localPosition = new(0.3f, -0.3f, 0.5f);
        var canvas = new GameObject("Canvas", body.transform);
        var health = canvas.AddComponent<Text>();
        var holder = new GameObject("WeaponHolder", body.transform);
        var animator = holder.AddComponent<Animator>();
        holder.AddComponent<WeaponSystem>(new { cam = camera, animator, canvas, layermask = new LayerMask { value = 1 << 8 } });
        holder.AddComponent<WeaponPos>(new { weaponSystem = holder.transform, weaponPosition = anchor });
        body.AddComponent<PlayerMovement>(new { jumpForce = 5f, aerialMovementSpeed = 0.5f, rb, networkIdentity = identity, cam });
        body.AddComponent<HealthSystem>(new { healthText = health });
        var weapons = holder.transform.children;
        return () => !body ? name + " destroyed" : $"{name}: position {body.transform.position} velocity {rb.velocity} drag {rb.drag}"
            + $" facing {body.transform.forward} looking {cam.transform.forward}"
            + $" fov {camera.fieldOfView} ADS {animator.GetBool("ADS")} weapon {string.Join(",", weapons.Where(w => w.gameObject.activeSelf).Select(w => w.gameObject.name))}"
            + $" at {holder.transform.position} camera {On(cam)} canvas {On(canvas)} health {health.text}";
    }

    static string On(GameObject go) => go.activeSelf ? "on" : "off";
}
