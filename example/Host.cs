// The host's command interpreter: one command a line, run against the scene SceneBuilder builds.
// A path starts at a named scene object (main, GameManager, IOManager, SimulationManager, ...)
// or an engine class (Input, Screen, Time), then follows fields, properties and [indices].
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
    public const string Help =
        "press KEY | release KEY          hold or let go a key (KeyCode name, or Mouse0 for the mouse button)\n" +
        "click PATH.Method [ARG...]       call a public method, as the button wired to it does\n" +
        "set PATH VALUE                   set a value (popup value, slider, input text, device reading; x,y,z for vectors)\n" +
        "contact PATH PATH | part PATH PATH   two objects touch / part (trigger and collision messages)\n" +
        "wait [SECONDS]                   run frames of 0.02 s (one frame without SECONDS)\n" +
        "show PATH                        print a value (label text, sprite enabled/spriteName, any field)\n" +
        "quit                             stop the game (OnApplicationQuit)";

    /// <summary>
    /// Public and non-public, instance and static, with inherited statics, so a path can read and
    /// write private fields as well.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    public main Game { get; private set; }
    public bool Quit { get; private set; }
    public TextWriter Output = Console.Out;

    public Host()
    {
        // SceneBuilder.Start builds the scene and runs Awake and the first frame, so Game is live
        // before the first command.
        Game = SceneBuilder.Start();
    }

    public void Run(TextReader input)
    {
        string line;
        // Stops at the end of input or once a quit command has set Quit; a failing line is printed
        // by Execute instead of ending the loop.
        while (!Quit && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public void Execute(string line)
    {
        // Words split on spaces only, so a tab stays inside a word; blank lines and lines whose
        // first word starts with # do nothing.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // A command without its arguments fails on words[1] with an index error, which the catch
        // prints like any other.
        try
        {
            switch (words[0])
            {
                case "press": Key(words[1], true); break;
                case "release": Key(words[1], false); break;
                case "click": Click(words[1], words.Skip(2).ToArray()); break;
                // The value is the rest of the line, spaces kept: 'set PATH hello world' sets
                // "hello world", and with no value an empty string is passed.
                case "set": Set(words[1], line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries).Skip(2).FirstOrDefault() ?? ""); break;
                case "contact": UnityEngine.Physics.BeginContact(GameObjectAt(words[1]), GameObjectAt(words[2])); break;
                case "part": UnityEngine.Physics.EndContact(GameObjectAt(words[1]), GameObjectAt(words[2])); break;
                case "wait": Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0.02f); break;
                case "show": Output.WriteLine(words[1] + " = " + Format(Show(words[1]))); break;
                case "help": Output.WriteLine(Help); break;
                case "quit": Stop(); break;
                default: Output.WriteLine("error: unknown command " + words[0] + " (help lists them)"); break;
            }
        }
        catch (Exception e)
        {
            // Methods run through reflection wrap their exceptions in TargetInvocationException,
            // so the inner message is the one shown.
            Output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    public void Stop()
    {
        // The guard makes a quit command followed by Program's own Stop call shut the scene down
        // only once.
        if (Quit) return;
        Quit = true;
        Scene.Quit();
    }

    public void Wait(float seconds)
    {
        // Frames are seconds over fixedDeltaTime, rounded, at least one: at 0.02, 'wait 1' runs 50
        // frames and 'wait 0.001' still runs one.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime)); i > 0; i--) Scene.Frame();
    }

    public object Show(string path)
    {
        object owner;
        // A path with no dot returns the root itself, since Follow with an empty member gives back
        // the owner.
        string member = Split(path, out owner);
        return Follow(owner, member);
    }

    static void Key(string key, bool pressed)
    {
        // Any other name must match a KeyCode member, case included; an unknown name throws from
        // Enum.Parse.
        if (key == "Mouse0") Input.SetMouseButton(0, pressed);
        else Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), key), pressed);
    }

    void Click(string path, string[] args)
    {
        object owner;
        string name = Split(path, out owner);
        // Takes the first method with this name and argument count, so overloads that differ only
        // in parameter types are not told apart.
        MethodInfo method = TypeOf(owner).GetMethods(Members).First(m => m.Name == name && m.GetParameters().Length == args.Length);
        // Each word is converted to its parameter's type; a Type owner means a static method,
        // invoked without an instance.
        method.Invoke(owner is Type ? null : owner, method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
    }

    /// <summary>
    /// Example: 'set main._goSimulationGroup.transform.localPosition.x 2' sets x on a boxed
    /// Vector3, and the write-back call then stores that Vector3 whole, Convert passing the
    /// non-string through.
    /// </summary>
    void Set(string path, object value)
    {
        object owner;
        string member = Split(path, out owner);
        int i = Position(member);
        if (i >= 0)
        {
            IList list = (IList)Get(owner, member.Split('[')[0]);
            // The text takes the type of the element already in the slot, or string when the slot
            // is null.
            list[i] = Convert(value, list[i] == null ? typeof(string) : list[i].GetType());
            return;
        }
        // A field wins over a property of the same name; with neither, property is null and the
        // call throws, which Execute prints.
        FieldInfo field = TypeOf(owner).GetField(member, Members);
        if (field != null) field.SetValue(owner is Type ? null : owner, Convert(value, field.FieldType));
        else
        {
            PropertyInfo property = TypeOf(owner).GetProperty(member, Members);
            property.SetValue(owner is Type ? null : owner, Convert(value, property.PropertyType));
        }
        // a value-type owner (a position's x) was changed in a boxed copy: write the copy back
        if (owner.GetType().IsValueType) Set(path.Substring(0, path.LastIndexOf('.')), owner);
    }

    GameObject GameObjectAt(string path)
    {
        object o = Show(path);
        // The path may end at a GameObject or at any component, whose GameObject is returned; any
        // other value fails the cast.
        return o as GameObject ?? ((Component)o).gameObject;
    }

    /// <summary>Resolves all but the last segment of a path; returns the last one.</summary>
    string Split(string path, out object owner)
    {
        string[] segments = path.Split('.');
        owner = Root(segments[0]);
        for (int i = 1; i < segments.Length - 1; i++)
        {
            owner = Follow(owner, segments[i]);
            // Only the middle segments are followed here; a null on the way is reported with the
            // path so far, e.g. "main._UIDroneList is null".
            if (owner == null) throw new NullReferenceException(string.Join(".", segments.Take(i + 1)) + " is null");
        }
        return segments.Length > 1 ? segments[segments.Length - 1] : "";
    }

    static object Root(string name)
    {
        string bare = name.Split('[')[0];
        Component named;
        // Scene names are tried before engine classes; an [index] on the root segment is applied
        // to the named component.
        if (SceneBuilder.Named.TryGetValue(bare, out named)) return Index(named, name);
        // Searches the assembly that defines Input, in namespace UnityEngine only; the Type then
        // stands in as the owner of static members.
        Type engine = typeof(Input).Assembly.GetType("UnityEngine." + bare);
        if (engine == null) throw new ArgumentException("no scene object or engine class named " + bare);
        return engine;
    }

    static Type TypeOf(object owner) { return owner as Type ?? owner.GetType(); }

    static object Get(object owner, string member)
    {
        if (member == "") return owner;
        // Statics are read with a null target; a field is tried before a property.
        object target = owner is Type ? null : owner;
        FieldInfo field = TypeOf(owner).GetField(member, Members);
        if (field != null) return field.GetValue(target);
        PropertyInfo property = TypeOf(owner).GetProperty(member, Members);
        if (property == null) throw new ArgumentException(TypeOf(owner).Name + " has no member " + member);
        return property.GetValue(target);
    }

    /// <summary>One path segment: a member, then its [index] if the segment has one.</summary>
    static object Follow(object owner, string segment)
    {
        return Index(Get(owner, segment.Split('[')[0]), segment);
    }

    static object Index(object value, string segment)
    {
        int i = Position(segment);
        return i < 0 ? value : ((IList)value)[i];
    }

    static int Position(string segment)
    {
        int bracket = segment.IndexOf('[');
        // "_goGameBall1[2]" gives 2 and a segment without '[' gives -1; the text after '[', less
        // trailing ']', must parse as one integer.
        return bracket < 0 ? -1 : int.Parse(segment.Substring(bracket + 1).TrimEnd(']'));
    }

    static object Convert(object value, Type type)
    {
        string text = value as string;
        // Non-strings, such as the Vector3 passed by the write-back, are used as they are.
        if (text == null) return value;
        if (type == typeof(string)) return text == "\"\"" ? "" : text;
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(Vector3))
        {
            float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            // "1,2" becomes (1, 2, 0); floats parse with the invariant culture.
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }
        // Any other type goes through IConvertible with the invariant culture, e.g. "1.5" to float
        // or "True" to bool.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static string Format(object value)
    {
        // At most three decimals: 0.8f prints 0.8 and 1/3f prints 0.333.
        if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        UnityEngine.Object o = value as UnityEngine.Object;
        // A destroyed Unity object is still a reference, yet compares equal to null through
        // Unity's operator, which tells it apart from a real null.
        if (!ReferenceEquals(o, null)) return o == null ? "null (destroyed)" : o.name;
        return value == null ? "null" : value.ToString();
    }
}
