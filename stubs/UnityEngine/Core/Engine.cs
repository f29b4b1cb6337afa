// The engine stand-in's player loop (not a Unity API): the live objects, the messages in Unity's order,
// coroutines, Invoke, the physics step after FixedUpdate (Contact.cs), Destroy at the end of the frame, and the scenes
// and prefabs of the start's table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static int deferDepth;
        internal static Queue<KeyValuePair<string, bool>> pendingLoadQueue = new Queue<KeyValuePair<string, bool>>();
        static readonly Queue<AsyncOperation> pendingOps = new Queue<AsyncOperation>();
        internal static object pendingLoad { get { return pendingLoadQueue.Count > 0 ? pendingLoadQueue : null; } }
        internal static float levelLoadTime;
        internal static bool BuildingAsset;

        class Invocation { public MonoBehaviour target; public string method; public float at; public float rate; }

        /// <summary>True once Application.Quit has run.</summary>
        public static bool HasQuit { get; private set; }

        // ---- the start's table ----
        /// <summary>Adds a scene: its build creates the scene's objects; its index is the order of adding.</summary>
        public static void AddScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }
        /// <summary>Adds a prefab that Resources.Load(path) returns; it is built once, as an asset outside the scene.</summary>
        public static void AddPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
        public static bool HasScene(string name) { return scenes.ContainsKey(name); }

        // ---- running ----
        /// <summary>Loads a scene now, as the player does with its first scene.</summary>
        public static void Play(string scene) { LoadNow(scene, false, null); }

        /// <summary>Plays the scene and runs frames at the given rate until Application.Quit; betweenFrames runs after each frame.</summary>
        public static void Run(string scene, float fps = 30f, Action betweenFrames = null)
        {
            Play(scene);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double next = 0;
            while (!HasQuit)
            {
                if (quitRequested) { Quit(); break; }
                Step(1f / fps);
                if (betweenFrames != null && !HasQuit) betweenFrames();
                next += 1.0 / fps;
                int wait = (int)((next - clock.Elapsed.TotalSeconds) * 1000);
                if (wait > 0) System.Threading.Thread.Sleep(wait);
            }
        }

        static volatile bool quitRequested;

        /// <summary>Asks the running loop, from any thread, to quit as Application.Quit does before its next frame.</summary>
        public static void RequestQuit() { quitRequested = true; }

        /// <summary>Runs one frame of the given length (seconds of unscaled time).</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // Unlike Unity, deltaTime is not capped by a maximum delta time, so a long frame
            // passes all of its scaled length on.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var mb in Behaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Message(mb, "Start"); }
            // Each frame runs exactly one FixedUpdate and one physics step, over the frame's
            // scaled length; Unity runs FixedUpdate zero or more times a frame at its fixed
            // timestep.
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Message(mb, "FixedUpdate");
            PhysicsStep(Time.deltaTime);
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Message(mb, "Update");
            foreach (var agent in FindObjects(typeof(NavMeshAgent))) ((NavMeshAgent)agent).Walk(Time.deltaTime);
            ResumeCoroutines(false);
            RunInvokes();
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Message(mb, "LateUpdate");
            ResumeCoroutines(true);

            var due = doomed.FindAll(d => d.Value <= Time.time);
            doomed.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);
            while (pendingLoadQueue.Count > 0)
            {
                var load = pendingLoadQueue.Dequeue();
                LoadNow(load.Key, load.Value, pendingOps.Dequeue());
            }
        }

        /// <summary>Sends OnApplicationPause to every live behaviour, as the player does when the app goes to the background and back.</summary>
        public static void Pause(bool paused) { foreach (var mb in Behaviours()) if (mb.gameObject.activeInHierarchy) Message(mb, "OnApplicationPause", paused); }

        internal static void Quit()
        {
            if (HasQuit) return;
            // Quitting here sends no OnDisable or OnDestroy, which Unity sends to every object as
            // the player closes.
            foreach (var mb in Behaviours()) if (mb.gameObject.activeInHierarchy) Message(mb, "OnApplicationQuit");
            Application.RaiseQuitting();
            PlayerPrefs.Save();
            HasQuit = true;
        }

        /// <summary>Destroys every object and forgets time, prefs read and loads: a fresh player for the next run.</summary>
        public static void Reset()
        {
            // An OnDestroy may make a new object (a singleton asked for while its scene goes): that goes too.
            for (int pass = 0; pass < 5 && Live().Count > 0; pass++)
                foreach (var go in Live()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); deferred.Clear(); prefabs.Clear();
            pendingLoadQueue.Clear(); pendingOps.Clear(); deferDepth = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f; Time.timeScale = 1f; Time.frameCount = 0;
            levelLoadTime = 0f;
            Input.mouseDownFrame = Input.mouseUpFrame = Input.keyDownFrame = Input.keyUpFrame = -1;
            Touched = null;
            touching.Clear();
            Application.loadedLevelName = ""; Application.loadedLevel = -1;
            PlayerPrefs.Unload();
            Resources.ClearCache();
            HasQuit = false;
            quitRequested = false;
        }

        // ---- scenes ----
        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : index.ToString(); }

        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            var op = new AsyncOperation();
            pendingLoadQueue.Enqueue(new KeyValuePair<string, bool>(name, additive));
            pendingOps.Enqueue(op);
            return op;
        }

        static void LoadNow(string name, bool additive, AsyncOperation op)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                if (op != null) op.isDone = true;
                return;
            }
            int index = sceneOrder.IndexOf(name);
            if (!additive)
            {
                foreach (var go in Live())
                    if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
                levelLoadTime = Time.time;
                Application.loadedLevelName = name;
                Application.loadedLevel = index;
            }
            Console.WriteLine("[engine] scene " + name + " loaded");
            Defer(build);
            if (!additive)
                foreach (var mb in Behaviours()) if (mb.gameObject.activeInHierarchy && mb.awoken) Message(mb, "OnLevelWasLoaded", index);
            if (op != null) op.isDone = true;
        }

        /// <summary>Runs the action with Awake and OnEnable held back until it ends, as a scene load or an Instantiate does.</summary>
        static void Defer(Action action)
        {
            deferDepth++;
            try { action(); }
            finally { deferDepth--; }
            if (deferDepth > 0) return;
            var list = new List<GameObject>(deferred);
            deferred.Clear();
            foreach (var go in list)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in new List<Component>(go.components)) Wake(c);
        }

        // ---- objects ----
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }

        internal static List<GameObject> Live() { return objects.FindAll(g => !g.destroyed); }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed)
                    foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static List<Object> FindObjects(Type type)
        {
            var list = new List<Object>();
            foreach (var go in Live())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            }
            return list;
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var go in Live())
                {
                    if (go.transform.parent != null || go.name != rootName) continue;
                    var t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in Live()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal static GameObject NewAsset(string name)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try { return new GameObject(name); }
            finally { BuildingAsset = was; }
        }

        internal static Object Prefab(string path, Type type)
        {
            if (!prefabs.TryGetValue(path, out var asset))
            {
                if (!prefabBuilders.TryGetValue(path, out var build)) return null;
                bool was = BuildingAsset;
                BuildingAsset = true;
                try { asset = build(); }
                finally { BuildingAsset = was; }
                prefabs[path] = asset;
            }
            if (typeof(Component).IsAssignableFrom(type)) return asset.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (go.isAsset || c is Transform) return c;
            if (deferDepth > 0 && deferred.Contains(go)) return c;
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (mb.enabledFlag && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnableCalled = true; Message(mb, "OnEnable"); }
        }

        static void Sleep(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Message(mb, "OnDisable"); }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset || (deferDepth > 0 && deferred.Contains(go))) return;
            foreach (var c in new List<Component>(go.components))
            {
                if (active) Wake(c);
                else { Sleep(c); if (c is MonoBehaviour mb) StopCoroutines(mb, x => true); }
            }
            foreach (var child in new List<Transform>(go.transform.children))
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.owner == null || b.owner.isAsset || !mb.awoken || !b.owner.activeInHierarchy) return;
            if (b.enabledFlag) Wake(b); else Sleep(b);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (obj is GameObject || obj is Component) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else obj.destroyed = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go) DestroyTree(go, true);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c.owner.activeInHierarchy) Sleep(c);
                if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
                c.owner.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool top)
        {
            if (go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var c in new List<Component>(go.components))
            {
                if (active) Sleep(c);
                if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
            }
            foreach (var child in new List<Transform>(go.transform.children)) DestroyTree(child.gameObject, false);
            if (top && go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (var c in go.components) Forget(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => i.target == mb); }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneShallow();
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Defer(() =>
            {
                copy = CloneTree(src, map, parent);
                copy.name = src.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, map, go.transform);
            return go;
        }

        /// <summary>Copies what Unity would serialize: engine and plug-in parts whole, the game's behaviours by their serialized fields.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Types from this assembly or from the one named Plugins get every field copied,
            // private ones included, and reference values are shared rather than copied; Unity
            // copies only the serialized fields of such components too.
            bool stub = IsStub(from.GetType());
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (t == typeof(MonoBehaviour)) continue;
                    if (t != typeof(Behaviour) && !stub && !IsSerialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, stub));
                }
        }

        static bool IsStub(Type t) { return t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "Plugins"; }

        /// <summary>Unity's rule for what a scene or prefab keeps of a field: public or [SerializeField], not [NonSerialized].</summary>
        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.IsPublic) return true;
            foreach (var a in f.GetCustomAttributes(true)) if (a.GetType().Name == "SerializeField") return true;
            return false;
        }

        public static bool IsSerializable(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool shallow)
        {
            // A null stays null here, whereas Unity's serializer gives a null field of a
            // [Serializable] class type a fresh instance in the copy.
            if (v == null || v is Delegate) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (shallow || v is string || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, false), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map, false));
                return copy;
            }
            if (IsSerializable(v.GetType()) && v.GetType().GetConstructor(Type.EmptyTypes) != null && !(v is IDictionary))
            {
                var copy = Activator.CreateInstance(v.GetType());
                foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, false));
                return copy;
            }
            // A dictionary or an instance of a class without [Serializable] ends up here, so the
            // clone shares the original's instance; Unity does not keep such a field, and its
            // clone holds whatever the field's initializer gives.
            return v;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            if (methods.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message on one behaviour; an exception is printed, as Unity's console does, and the frame goes on.</summary>
        static bool Message(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(mb, ps.Length == 0 ? null : new[] { args.Length > 0 ? args[0] : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (result is IEnumerator routine) StartCoroutine(mb, routine, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg, SendMessageOptions options, bool broadcast)
        {
            if (!go.activeInHierarchy) return;
            bool received = Deliver(go, name, arg, broadcast);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool Deliver(GameObject go, string name, object arg, bool broadcast)
        {
            bool received = false;
            foreach (var c in new List<Component>(go.components))
                if (c is MonoBehaviour mb && !mb.destroyed)
                    received |= arg == null ? Message(mb, name) : Message(mb, name, arg);
            if (broadcast)
                foreach (var child in new List<Transform>(go.transform.children))
                    if (child.gameObject.activeInHierarchy) received |= Deliver(child.gameObject, name, arg, true);
            return received;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            if (owner.owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines.FindAll(c => c.owner == owner && which(c))) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            co.resumeAt = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack[co.stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!more)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Add(nested); continue; }
                co.waitingOn = current;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                object w = co.waitingOn;
                bool ready;
                if (endOfFrame) ready = w is WaitForEndOfFrame;
                else if (w is WaitForEndOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (w is Coroutine other) ready = other.done;
                else if (w is AsyncOperation op) ready = op.isDone;
                else if (w is CustomYieldInstruction y) ready = !y.keepWaiting;
                else ready = co.resumeAt < Time.frameCount;
                if (ready) Advance(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(i => i.target == target && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour target, string method) { return invokes.Exists(i => i.target == target && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                if (inv.rate >= 0f) inv.at += Math.Max(inv.rate, 0.0001f); else invokes.Remove(inv);
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (!Message(inv.target, inv.method))
                {
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                    invokes.Remove(inv);
                }
            }
        }
    }
}
