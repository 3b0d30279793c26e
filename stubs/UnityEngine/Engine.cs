// Stand-in for the Unity engine (UnityEngine): the player loop. No Unity exists here; the host calls
// Engine.Step() to advance one frame by a fixed step (fixed updates and triggers, Start, Update, invokes,
// coroutines, LateUpdate, camera rendering (OnPreRender/OnPostRender), OnGUI, end of frame, destroys and scene loads). Messages are found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        static List<Component> deferred;
        internal static int buildingPrefabs;
        static int deferDepth;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Raised at the end of each frame, after destroys and scene loads (for the host).</summary>
        public static event Action FrameEnded;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

        /// <summary>Clears every object, coroutine and setting: a fresh engine, as at start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects = new List<GameObject>(); behaviours = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>(); invokes = new List<InvokeEntry>();
            pendingDestroys = new List<(Object, float)>(); deferred = null; deferDepth = 0; buildingPrefabs = 0;
            fixedAccumulator = 0;
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Resources.Reset(); PlayerPrefs.Reset();
            // The random generator is reseeded with a fixed value, so every reset repeats one
            // sequence; Unity seeds it differently at each start.
            Physics.Reset(); Application.Reset(); Debug.isDebugBuild = false; UnityEngine.Random.InitState(12345);
        }

        /// <summary>Runs the given action with prefab building on: objects made inside get no messages.</summary>
        public static void BuildPrefabs(Action build) { buildingPrefabs++; try { build(); } finally { buildingPrefabs--; } }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !o.isPrefab).ToList();

        internal static Component CreateComponent(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? (Component)ctor.Invoke(null) : (Component)RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c.gameObject.isPrefab) return;
            if (deferDepth > 0) { deferred.Add(c); return; }
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
        }

        /// <summary>Objects made inside get Awake and OnEnable together afterwards, as a loaded scene does.</summary>
        internal static void Deferred(Action build)
        {
            if (deferDepth++ == 0) deferred = new List<Component>();
            try { build(); }
            finally
            {
                if (--deferDepth == 0)
                {
                    var list = deferred; deferred = null;
                    foreach (Component c in list) Wake(c);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.isPrefab) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (t != go.transform && !t.gameObject.activeFlag) continue;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now)
                    {
                        if (deferDepth > 0 && !mb.awoken) { if (!deferred.Contains(mb)) deferred.Add(mb); continue; }
                        if (!mb.awoken) Wake(mb);
                        else if (mb.enabledFlag && !mb.onEnableCalled) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
                    }
                    else
                    {
                        if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                        StopAllCoroutines(mb);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { if (mb.enabledFlag) Wake(mb); return; }
            if (mb.enabledFlag && !mb.onEnableCalled) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
            else if (!mb.enabledFlag && mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methodCache[key] = m;
        }

        /// <summary>Calls a message on a behaviour if it has it; a coroutine message (IEnumerator) is started.</summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        /// <summary>
        /// A behaviour without the method is silently skipped; Unity's SendMessage with its default
        /// options logs an error when no behaviour on the object has a receiver.
        /// </summary>
        internal static void SendMessage(GameObject go, string name, object value)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (FindMethod(mb.GetType(), name, 1) != null) Call(mb, name, value);
                else Call(mb, name);
            }
        }

        static int Order(MonoBehaviour mb) => mb.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        static List<MonoBehaviour> Live() => behaviours.Where(b => !b.destroyed && !b.gameObject.isPrefab && b.enabledFlag && b.awoken && b.gameObject.activeInHierarchy)
                                                       .OrderBy(Order).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live())
                if (!mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        /// <summary>Advances one frame by <paramref name="dt"/> seconds of real time.</summary>
        public static void Step(float dt = 0.02f)
        {
            Time.Advance(dt);
            fixedAccumulator += dt * Time.timeScale;
            // Every whole fixed step owed is run, with no cap; Unity limits the catch-up in one
            // frame through Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Each("FixedUpdate");
                Physics.Triggers();
                Time.inFixed = false;
            }
            StartNew();
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is IEngineTick t && (!(c is Behaviour b) || b.enabledFlag)) t.EngineTick();
            Each("Update");
            RunInvokes();
            RunCoroutines(false);
            StartNew(); // those made or shown during Update get their Start before their first LateUpdate
            Each("LateUpdate");
            Render();
            // OnGUI is called once per frame here; Unity calls it once per GUI event, at least for
            // layout and repaint, so often more than once a frame.
            Each("OnGUI");
            RunCoroutines(true);
            RunDestroys();
            SceneManager.RunPendingLoad();
            RunDestroys(); // what the new scene's Awake destroyed goes before its first Update
            Input.EndFrame();
            FrameEnded?.Invoke();
        }

        static void StartNew()
        {
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
        }

        /// <summary>Each enabled camera renders: the behaviours on its object get OnPreRender, then OnPostRender.</summary>
        static void Render()
        {
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled)
                    foreach (string message in new[] { "OnPreRender", "OnPostRender" })
                        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                            if (!mb.destroyed && mb.enabledFlag && mb.awoken) Call(mb, message);
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
        }

        // ---- coroutines -------------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && (c == co || (routine != null && c.root == routine))).ToList()) Finish(c);
        }
        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            // Matches the named method through the iterator's type name, so coroutines started
            // from an IEnumerator are stopped too; Unity's string overload stops only those
            // started with StartCoroutine(string).
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && c.root.GetType().Name.Contains("<" + name + ">")).ToList()) Finish(c);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner).ToList()) Finish(c);
        }
        static void Finish(Coroutine c) { c.finished = true; coroutines.Remove(c); }

        static bool Waiting(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingOn)
            {
                case null: return endOfFrame;
                case WaitForEndOfFrame _: return !endOfFrame;
                case float until: return Time.time < until;
                case Coroutine other: return !other.finished;
                case AsyncOperation op: return !op.isDone;
                // Resumes at the next coroutine pass after Update, not right after the next
                // FixedUpdate as in Unity.
                case WaitForFixedUpdate _: return false;
                default: return endOfFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.finished) continue;
                if (co.owner.destroyed) { Finish(co); continue; }
                if (Waiting(co, endOfFrame)) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y is WaitForSeconds w ? (object)(Time.time + w.seconds) : y;
                return;
            }
            Finish(co);
        }

        // ---- invokes ----------------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.target == mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (!invokes.Contains(e) || e.time > Time.time) continue;
                if (e.target.destroyed) { invokes.Remove(e); continue; }
                if (e.repeat > 0) e.time += e.repeat; else invokes.Remove(e);
                if (e.repeat <= 0 || e.target.isActiveAndEnabled) Call(e.target, e.method);
            }
        }

        // ---- destruction ------------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroys.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            foreach (var d in pendingDestroys.ToList())
            {
                if (d.time > Time.time) continue;
                pendingDestroys.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                // As in Unity, the components stay reachable (GetComponent, photonView) while OnDestroy runs on each.
                var parts = new List<Component>();
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse())
                    foreach (Component c in t.gameObject.components.ToArray()) { DestroyComponent(c, wasActive && t.gameObject.activeInHierarchy, false); parts.Add(c); }
                foreach (Component c in parts) c.destroyed = true;
                foreach (Transform t in go.transform.SelfAndDescendants().ToList()) t.gameObject.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here; Unity refuses and
                // logs an error, asking for the GameObject to be destroyed instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active, bool mark = true)
        {
            if (c.destroyed || c.destroying) return;
            c.destroying = true;
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                StopAllCoroutines(mb);
                invokes.RemoveAll(i => i.target == mb);
                behaviours.Remove(mb);
            }
            if (c is Collider col) Physics.Unregister(col);
            if (mark) c.destroyed = true;
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.Where(o => !o.destroyed && !o.isPrefab && o.transform.parent == null && !o.dontDestroy).ToList())
                DestroyNow(go);
            pendingDestroys.RemoveAll(d => !d.obj);
        }

        // ---- cloning ----------------------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything other than a GameObject or component is copied only if it implements
            // ICloneableAsset, else the same instance comes back; Unity's Instantiate copies such
            // objects, a ScriptableObject for example.
            if (source == null) return original is ICloneableAsset a ? a.CloneAsset() : original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Deferred(() =>
            {
                int saved = buildingPrefabs; buildingPrefabs = 0;
                try
                {
                    copy = CopyHierarchy(source, map);
                    foreach (var pair in map.ToList())
                        if (pair.Key is Component c && !(c is Transform))
                        {
                            CopyFields(c, (Component)pair.Value, map);
                            if (c is Behaviour b) ((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
                        }
                }
                finally { buildingPrefabs = saved; }
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            dst.activeFlag = src.activeFlag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = CreateComponent(c.GetType());
                n.gameObjectRef = dst;
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
                CopyHierarchy(child.gameObject, map).transform.SetParent(dst.transform, false);
            foreach (Component c in src.components)
                if (!(c is Transform)) ComponentAdded((Component)map[c]);
            return dst;
        }

        static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains("k__BackingField");

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            Type stop = src is MonoBehaviour ? typeof(MonoBehaviour) : src is Component ? typeof(Component) : typeof(object);
            bool engineType = src is Component && src.GetType().Namespace?.StartsWith("UnityEngine") == true;
            foreach (FieldInfo f in Fields(src.GetType(), stop))
                if (engineType ? !f.IsInitOnly : Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            if (v is Object) return v;
            // Delegates and dictionaries are copied here, a delegate rebound to the clone when its
            // target was copied; Unity's Instantiate serializes neither, so a clone keeps the
            // values its field initializers give.
            if (v is Delegate d) return d.Target != null && map.TryGetValue(d.Target, out object nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
            if (t.IsValueType) return v;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (v is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object o in list) copy.Add(CopyValue(o, map));
                return copy;
            }
            if (t.IsSerializable || t.Namespace?.StartsWith("UnityEngine") == true)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                foreach (FieldInfo f in Fields(t, typeof(object))) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }

    internal interface ICloneableAsset { Object CloneAsset(); }
    internal interface IEngineTick { void EngineTick(); }
}
