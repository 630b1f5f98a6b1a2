using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scenes, runs frames and takes the player's taps and the car's state
/// as typed commands, then prints what changed on screen.
/// </summary>
public static class Host
{
    static Dictionary<string, string> screen = new Dictionary<string, string>();
    static float spread = 300;
    /// <summary>The button that sends each tap, where the scene wires one.</summary>
    public static readonly Dictionary<string, Button> wired = new Dictionary<string, Button>();

    public static void Start()
    {
        // Load calls buildScene, so it has to be set before the first LoadScene.
        Engine.buildScene = Scenes.Build;
        // An empty record makes the first print list every object that starts hidden and every
        // non-empty text.
        screen.Clear();
        spread = 300;
        SceneManager.LoadScene(0);
        // One frame runs Awake and Start before the first print.
        Engine.Step();
        PrintChanges();
    }

    public static void Execute(string line)
    {
        // Repeated spaces are dropped; a blank line runs nothing and prints nothing.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // Changes print even when the command throws, so its partial effects still show.
        try { Do(w); }
        finally { PrintChanges(); }
    }

    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // "wait 2" runs round(2 / 0.02) = 100 frames at the default step.
                Engine.Run(F(w[1]));
                return;
            case "touch":
                // One frame of a single dragging finger; Frame clears the touches afterwards, so
                // the drag is not repeated.
                Frame(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(F(w[1]), F(w[2])) });
                return;
            case "pinch":
                // The spread builds up across pinches: from 300, "pinch 20" puts the second finger
                // at x = 320 with a delta of 20, while the first finger stays at the origin.
                spread += F(w[1]);
                Frame(new Touch { phase = TouchPhase.Moved },
                      new Touch { phase = TouchPhase.Moved, position = new Vector2(spread, 0), deltaPosition = new Vector2(F(w[1]), 0) });
                return;
            case "key":
                // The key is held for the given seconds and released afterwards.
                var key = Enum.Parse<KeyCode>(w[1]);
                Input.keys.Add(key);
                Engine.Run(F(w[2]));
                Input.keys.Remove(key);
                return;
            case "tilt":
                // The tilt stays until the next tilt command.
                Input.acceleration = new Vector3(F(w[1]), 0, 0);
                break;
            case "finish":
                // The new object is taken out of the scene, so only its copy under the Player
                // object is live when finishPoint gets OnTriggerEnter.
                var prefab = Engine.Prefab(new GameObject("Collider"));
                prefab.AddComponent<Collider>();
                var collider = UnityEngine.Object.Instantiate(prefab, GameObject.FindGameObjectWithTag("Player").transform);
                UnityEngine.Object.FindObjectOfType<finishPoint>().gameObject.SendMessage("OnTriggerEnter", collider.GetComponent<Collider>());
                break;
            case "set":
                var (target, member) = Resolve(w[1]);
                SetMember(target, member, Parse(w[2], MemberType(target, member)));
                break;
            case "show":
                (target, member) = Resolve(w[1]);
                // Nothing changes here, so it returns without running a frame.
                Console.WriteLine(w[1] + " = " + GetMember(target, member));
                return;
            default:
                Tap(w);
                break;
        }
        // The commands that break out of the switch get one frame, so their effects show before
        // the print.
        Engine.Step();
    }

    static void Frame(params Touch[] touches)
    {
        Input.touches = touches;
        Engine.Step();
        Input.touches = new Touch[0];
    }

    /// <summary>A tap on the widget wired to Type.Method; refused while the scene's EventSystem or its button is off.</summary>
    static void Tap(string[] w)
    {
        int dot = w[0].LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("unknown command " + w[0]);
        // Taps are refused only when an object named EventSystem exists and is inactive; a scene
        // without one always takes them.
        var events = Engine.objects.FirstOrDefault(o => o.name == "EventSystem");
        if (events != null && !events.activeSelf)
        {
            Console.WriteLine("taps are off");
            return;
        }
        // The key is the whole command line, argument included, such as "MapSelectMenu.PlayMap 3",
        // as Scenes.Wire registers it. Unwired taps are never refused here.
        if (wired.TryGetValue(string.Join(" ", w), out var button) && !button.interactable)
        {
            Console.WriteLine("not interactable");
            return;
        }
        var target = Find(w[0].Substring(0, dot)) ?? throw new ArgumentException("no " + w[0].Substring(0, dot) + " in this scene");
        var method = target.GetType().GetMethod(w[0].Substring(dot + 1)) ?? throw new ArgumentException("no method " + w[0]);
        var p = method.GetParameters();
        // Only the first parameter is parsed. The inner exception is rethrown with its own stack.
        try { method.Invoke(target, p.Length == 0 ? null : new[] { Parse(w[1], p[0].ParameterType) }); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    /// <summary>
    /// Matches the short type name on any object, active or not; the first match wins.
    /// </summary>
    static Component Find(string type) =>
        Engine.objects.SelectMany(o => o.GetComponents()).FirstOrDefault(c => c.GetType().Name == type);

    /// <summary>Type.member.member...: the object that holds the last member, and that member's name.</summary>
    static (object, string) Resolve(string path)
    {
        var names = path.Split('.');
        // Falls back to a type of that name, whose members are then read as statics.
        object target = Find(names[0]) ?? (object)new[] { typeof(Engine).Assembly, typeof(PlayerPref).Assembly }
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == names[0])
            ?? throw new ArgumentException("no " + names[0]);
        // The last name is not read, so the caller can set it.
        for (int i = 1; i < names.Length - 1; i++) target = GetMember(target, names[i]);
        return (target, names[names.Length - 1]);
    }

    static MemberInfo Member(object target, string name)
    {
        var type = target as Type ?? target.GetType();
        // On a type only public statics are found; on an object, private instance fields are found
        // too. Fields are tried before properties.
        var flags = target is Type ? BindingFlags.Public | BindingFlags.Static : BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        return (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags)
            ?? throw new ArgumentException("no member " + name);
    }

    static object Holder(object target) => target is Type ? null : target;

    /// <summary>
    /// A numeric name indexes an array, so the value takes the array's element type.
    /// </summary>
    static Type MemberType(object target, string name) =>
        int.TryParse(name, out _) ? target.GetType().GetElementType() : Member(target, name) is FieldInfo f ? f.FieldType : ((PropertyInfo)Member(target, name)).PropertyType;

    public static object GetMember(object target, string name)
    {
        if (int.TryParse(name, out int i)) return ((IList)target)[i];
        var m = Member(target, name);
        return m is FieldInfo f ? f.GetValue(Holder(target)) : ((PropertyInfo)m).GetValue(Holder(target));
    }

    /// <summary>Sets a field or property, public or serialized, as the editor's inspector does.</summary>
    public static void SetMember(object target, string name, object value)
    {
        if (int.TryParse(name, out int i)) { ((IList)target)[i] = value; return; }
        var m = Member(target, name);
        if (m is FieldInfo f) f.SetValue(Holder(target), value);
        else ((PropertyInfo)m).SetValue(Holder(target), value);
    }

    /// <summary>
    /// With the invariant culture, "0.5" parses the same on any machine locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static object Parse(string s, Type type)
    {
        if (type == typeof(Vector3))
        {
            // "1,2,3" gives Vector3(1, 2, 3).
            var v = s.Split(',').Select(F).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (type.IsEnum) return Enum.Parse(type, s);
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// For example "Canvas/MainMenu/Cash". Objects with the same name under the same parent share
    /// one key.
    /// </summary>
    static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

    /// <summary>Prints the objects shown or hidden and the texts, buttons, toggles and sliders that changed.</summary>
    static void PrintChanges()
    {
        var now = new Dictionary<string, string>();
        foreach (var o in Engine.objects)
        {
            string path = Path(o);
            // This uses activeSelf, so a child of a hidden panel still reads "shown".
            now[path] = o.activeSelf ? "shown" : "hidden";
            foreach (var c in o.GetComponents())
            {
                string value = c is Text t ? "\"" + t.text + "\""
                    : c is Button b ? (b.interactable ? "interactable" : "not interactable")
                    : c is Toggle g ? (g.isOn ? "on" : "off")
                    : c is Slider s ? s.value.ToString("0.###", CultureInfo.InvariantCulture) : null;
                // The component type is part of the key, so a Text and a Slider on the same object
                // are tracked apart.
                if (value != null) now[path + " (" + c.GetType().Name + ")"] = value;
            }
        }
        foreach (var kv in now)
            if (screen.TryGetValue(kv.Key, out var old) ? old != kv.Value : kv.Value != "shown" && kv.Value != "\"\"")
                Console.WriteLine("  " + kv.Key + ": " + kv.Value);
        screen = now;
    }
}
