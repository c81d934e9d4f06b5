// Stand-in for Unity's player loop, the part of the engine that runs a loaded scene: Awake when
// the scene loads (or a component is created in it), Start before a component's first update
// while it is enabled and active, then per frame FixedUpdate, the physics step, Update, due
// Invokes and LateUpdate; OnApplicationQuit on quit. Messages are found on the class or its
// bases, public or not. Objects created during a frame join from the next frame, as in Unity.
// Frames are fixed at 0.02 s of game time. The host drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Scene
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static double Clock;
        static bool _bLoaded;
        static readonly Dictionary<string, MethodInfo> _dicMessage = new Dictionary<string, MethodInfo>();

        /// <summary>Exceptions thrown by scripts; like Unity, they are logged and the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Forgets every object and resets time, input and physics (a new, empty scene).</summary>
        public static void Clear()
        {
            Objects.Clear();
            Clock = 0;
            _bLoaded = false;
            Errors.Clear();
            Input.Clear();
            Physics.Clear();
        }

        /// <summary>Loads the objects built so far: every component gets Awake.</summary>
        public static void Load()
        {
            _bLoaded = true;
            foreach (GameObject go in Objects.ToList())
                foreach (Component c in go.Components.ToList()) Awaken(c);
        }

        /// <summary>Takes an object and its children out of the scene: an asset (a prefab) to instantiate.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            Objects.Remove(go);
            foreach (Transform child in go.transform.Children) MakeAsset(child.gameObject);
            return go;
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (!_bLoaded || b == null || b._bAwoken) return;
            b._bAwoken = true;
            Send(b, "Awake");
        }

        public static void Frame()
        {
            Clock += Time.fixedDeltaTime;
            List<MonoBehaviour> live = Behaviours();
            Pass(live, "FixedUpdate");
            Physics.Step();
            Pass(live, "Update");
            RunInvokes(live);
            Pass(live, "LateUpdate");
            Input.EndFrame();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit");
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.ToList().SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();
        }

        static void Pass(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
            {
                if (b._bDestroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b._bStarted)
                {
                    b._bStarted = true;
                    Send(b, "Start");
                    if (b._bDestroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                }
                Send(b, message);
            }
        }

        static void RunInvokes(List<MonoBehaviour> live)
        {
            foreach (MonoBehaviour b in live)
            {
                while (!b._bDestroyed)
                {
                    int i = b._lstInvoke.FindIndex(p => p.Value <= Clock + 1e-6);
                    if (i < 0) break;
                    string method = b._lstInvoke[i].Key;
                    b._lstInvoke.RemoveAt(i);
                    Send(b, method);
                }
            }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            string key = target.GetType().FullName + ":" + message + ":" + args.Length;
            MethodInfo method;
            if (!_dicMessage.TryGetValue(key, out method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _dicMessage[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)Scene.Clock; } }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Space, Colon, Semicolon, Minus, Equals, BackQuote, Delete, Insert,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter, KeypadMinus, KeypadPlus,
        A, C, D, G, I, J, K, L, O, P, S, T, U, W,
        UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F9,
        RightShift, LeftShift, RightControl, LeftControl
    }

    /// <summary>Keyboard and mouse as the host sets them; a key is "down" for the frame after its press.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly bool[] _mouse = new bool[3];
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetMouseButton(int button) { return _mouse[button]; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && _held.Add(key)) _down.Add(key);
            if (!pressed) _held.Remove(key);
        }

        public static void SetMouseButton(int button, bool pressed) { _mouse[button] = pressed; }

        internal static void EndFrame() { _down.Clear(); }

        internal static void Clear()
        {
            _held.Clear();
            _down.Clear();
            Array.Clear(_mouse, 0, _mouse.Length);
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 480;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix) return RuntimePlatform.LinuxPlayer;
                if (Environment.OSVersion.Platform == PlatformID.MacOSX) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.WindowsPlayer;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
