// Stand-in for the Unity player loop: scene loading, Awake/Start, the fixed 0.02 s frame,
// coroutines, Invoke, animation events, collider contacts, input and end-of-frame Destroy and
// LoadLevel. The host program (example/) registers the scenes, starts the first one, runs frames
// and hands in taps, drags and keys through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each Frame advances time by exactly this step and runs FixedUpdate once, then Update
        /// once; in Unity, Update follows the rendered frame rate, and FixedUpdate may run zero or
        /// several times in a frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> created = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Animation> animations = new List<Animation>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        static List<Action> inputEvents = new List<Action>();
        internal static bool building;
        internal static double time;
        internal static KeyCode? keyDown;
        static string pendingScene;

        /// <summary>The scene loaded last.</summary>
        public static string SceneName { get; private set; }

        /// <summary>Exceptions thrown by the scripts; the loop logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        /// <summary>Clears every object and pending call, and reads PlayerPrefs from the given file.</summary>
        public static void Reset(string prefsFile, int? seed = null)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); created.Clear(); kept.Clear(); destroyQueue.Clear();
            coroutines.Clear(); invokes.Clear(); animations.Clear(); pendingStart.Clear();
            contacts.Clear(); inputEvents.Clear(); Errors.Clear();
            time = 0; keyDown = null; pendingScene = null; SceneName = null;
            Random.rng = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
            PlayerPrefs.Load(prefsFile);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads the first scene at once: build, Awake; Start comes before the first frame.</summary>
        public static void Start(string scene) => LoadScene(scene);

        internal static void RequestScene(string name) => pendingScene = name;

        static void LoadScene(string name)
        {
            pendingScene = null;
            // An unknown scene name still clears the current scene here, because the objects are
            // destroyed before the lookup. Unity instead reports an error and keeps the loaded
            // scene.
            foreach (var o in objects.Where(o => o.transform.parent is null && !kept.Contains(o)).ToList())
                DestroyNow(o);
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.Log("No scene named " + name);
                return;
            }
            SceneName = name;
            int first = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var o in objects.Skip(first).ToList())
                if (o.transform.parent is null) Wake(o);
        }

        /// <summary>Runs Awake on the components of an object that has become active, children too.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken) Awake(mb);
            foreach (var child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            pendingStart.Add(mb);
            Call(mb, "Awake");
        }

        /// <summary>One frame of 0.02 s of simulated time.</summary>
        public static void Frame()
        {
            time += FrameTime;
            RunStarts();
            Broadcast("FixedUpdate");
            Physics();
            var events = inputEvents;
            inputEvents = new List<Action>();
            foreach (var e in events) e();
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            RunAnimations();
            EndOfFrame();
            keyDown = null;
        }

        /// <summary>Lets the given simulated time pass, a frame at a time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in pendingStart.ToList())
                {
                    if (mb.gameObject.destroyed) { pendingStart.Remove(mb); continue; }
                    if (!mb.gameObject.activeInHierarchy) continue;
                    pendingStart.Remove(mb);
                    mb.started = true;
                    Call(mb, "Start");
                    any = true;
                }
            }
        }

        static void Broadcast(string method)
        {
            foreach (var go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                // A script's enabled flag is not checked here, so a disabled script on an active
                // object still gets FixedUpdate and Update. Unity skips disabled scripts.
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (mb.started && go.activeInHierarchy) Call(mb, method);
            }
        }

        /// <summary>Calls the named method, with the argument if it takes one, on every script of the object.</summary>
        public static bool SendMessage(GameObject go, string method, object arg = null)
        {
            // Unity's SendMessage logs an error by default when no script has the method; here the
            // result is simply false.
            bool found = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!go.destroyed) found |= Call(mb, method, arg);
            return found;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static bool Call(MonoBehaviour target, string method, object arg = null)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                for (var t = target.GetType(); t != null && info == null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                methods[key] = info;
            }
            if (info == null) return false;
            var parameters = info.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { Convert(arg, parameters[0].ParameterType) };
            try { info.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        // A word stands for a number, or for the object of that name (active ones first).
        static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg)) return arg;
            if (arg is string s && type == typeof(int)) return int.Parse(s);
            if (arg is string f && type == typeof(float)) return float.Parse(f, System.Globalization.CultureInfo.InvariantCulture);
            if (arg is string named && typeof(Object).IsAssignableFrom(type))
                arg = objects.Where(o => o.name == named).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (arg is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.components.FirstOrDefault(type.IsInstanceOfType);
            return arg;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            co.wakeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : time + FrameTime / 2;
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.wakeAt > time + 1e-6 || !coroutines.Contains(co)) continue;
                // A coroutine ends with its object's destruction or deactivation, as in Unity.
                if (!co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                Advance(co);
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.at <= time + 1e-6).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.gameObject.destroyed) Call(inv.owner, inv.method);
            }
        }

        static void RunAnimations()
        {
            foreach (var anim in animations.ToList())
            {
                if (!anim.gameObject.activeInHierarchy) { anim.Stop(); continue; }
                anim.Tick();
            }
        }

        static void EndOfFrame()
        {
            foreach (var go in destroyQueue.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            if (pendingScene == null) return;
            LoadScene(pendingScene);
            // The new scene's Start runs before anything else happens to it.
            RunStarts();
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
            kept.Remove(go);
        }

        // Collider contacts: boxes that overlap in x and y call OnCollisionEnter once on both
        // objects and OnCollisionExit when they part.
        static void Physics()
        {
            // Any two active BoxColliders are tested, with no Rigidbody needed. Unity only reports
            // collisions when at least one of the objects has a Rigidbody.
            var boxes = objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null).ToList();
            contacts.RemoveWhere(p => !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i]; var b = boxes[j];
                    bool touching = a.Overlaps(b);
                    bool known = contacts.Contains((a, b)) || contacts.Contains((b, a));
                    if (touching && !known)
                    {
                        contacts.Add((a, b));
                        SendMessage(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                        SendMessage(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                    else if (!touching && known)
                    {
                        contacts.Remove((a, b)); contacts.Remove((b, a));
                        SendMessage(a.gameObject, "OnCollisionExit", new Collision(b.gameObject));
                        SendMessage(b.gameObject, "OnCollisionExit", new Collision(a.gameObject));
                    }
                }
        }

        // ---- What the host hands in ----

        /// <summary>Active objects with that name or path ("buttonBounce1/BrickShadow"), in creation order.</summary>
        public static IEnumerable<GameObject> FindAllActive(string path)
        {
            var parts = path.Split('/');
            foreach (var o in objects.ToList())
            {
                if (!o.activeInHierarchy || o.name != parts[parts.Length - 1]) continue;
                var t = o.transform.parent;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--, t = t?.parent)
                    match = t != null && t.gameObject.name == parts[i];
                if (match) yield return o;
            }
        }

        /// <summary>The nth (from 1) active object with that name or path, or null.</summary>
        public static GameObject FindActive(string path, int nth) => FindAllActive(path).Skip(nth - 1).FirstOrDefault();

        /// <summary>Every active object, in creation order.</summary>
        public static IEnumerable<GameObject> ActiveObjects => objects.Where(o => o.activeInHierarchy).ToList();

        public static Vector2 ScreenPoint(Vector3 world) => new Vector2(world.x * Camera.PixelsPerUnit + Screen.width / 2f, world.y * Camera.PixelsPerUnit + Screen.height / 2f);

        /// <summary>A finger tap on the object in the next frame: OnMouseDown then OnMouseUp.</summary>
        public static void Tap(GameObject go)
        {
            inputEvents.Add(() =>
            {
                if (!go.activeInHierarchy) return;
                Input.mousePosition = ScreenPoint(go.transform.position);
                SendMessage(go, "OnMouseDown");
                if (!go.destroyed) SendMessage(go, "OnMouseUp");
            });
            Frame();
        }

        /// <summary>The phone's key for one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keyDown = key;
            Frame();
        }

        /// <summary>A finger drag from the object to a screen point: mouse down, the drag gesture
        /// (Started, Updated, Ended) with frames between, mouse up.</summary>
        public static void Drag(GameObject go, Vector2 to, int steps = 10)
        {
            Vector2 from = ScreenPoint(go.transform.position);
            void Send(ContinuousGesturePhase phase, Vector2 p, string mouse)
            {
                inputEvents.Add(() =>
                {
                    Input.mousePosition = p;
                    if (mouse == "OnMouseDown") SendMessage(go, mouse);
                    SendMessage(go, "OnDrag", new DragGesture(phase, go, p));
                    if (mouse == "OnMouseUp") SendMessage(go, mouse);
                });
                Frame();
            }
            Send(ContinuousGesturePhase.Started, from, "OnMouseDown");
            for (int i = 1; i <= steps; i++)
                Send(ContinuousGesturePhase.Updated, from + (to - from) * (i / (float)steps), null);
            Frame();
            Send(ContinuousGesturePhase.Ended, to, "OnMouseUp");
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            if (!building) Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.activeSelf_ = source.activeSelf_;
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children.Where(t => !t.gameObject.destroyed))
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform);
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        // Unity copies a script's public fields; the engine's own components keep all their settings.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Host).Assembly;
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity also copies a script's private fields marked SerializeField, which
                    // this check leaves out.
                    if (f.IsNotSerialized || f.IsInitOnly || !(engineType || f.IsPublic)) continue;
                    object value = f.GetValue(from);
                    // Only objects inside the cloned tree, and arrays of them, are remapped.
                    // Arrays of plain values and lists keep the same reference in the copy, so
                    // clones share them. Unity's Instantiate gives each clone its own copies.
                    if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    else if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                        value = copy;
                    }
                    f.SetValue(to, value);
                }
        }
    }
}
