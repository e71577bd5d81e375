// Stand-in for the engine's player loop. Engine.Tick() advances one frame: Start (once), Update,
// Invoke, coroutines, LateUpdate, then the objects destroyed during the frame. The host and the tests call it.
// An exception thrown in a message is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroy = new List<KeyValuePair<Object, float>>();
        public static int frameCount { get; private set; }

        /// <summary>Sends OnApplicationQuit to every behaviour, as the engine does when the app quits.</summary>
        public static void Quit()
        {
            foreach (var b in AllBehaviours().ToList()) if (!b.destroyed) CallMessage(b, "OnApplicationQuit", null, false);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour, as the engine does.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in ActiveBehaviours().ToList()) CallMessage(b, "OnApplicationPause", paused, true);
        }

        /// <summary>Quits and removes every object: a fresh scene for the next test or run.</summary>
        public static void Reset()
        {
            Quit();
            foreach (var g in roots.ToArray()) Destroy(g, true);
            roots.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            Time.Reset();
            Input.Reset();
        }

        internal class Routine
        {
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waiting;
            public float waitUntil;
            public int waitFrame;
            public Coroutine handle;
        }
        internal class Invocation { public string method; public float at; }

        /// <summary>Advances one frame of deltaTime seconds.</summary>
        public static void Tick(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            frameCount++;
            var behaviours = ActiveBehaviours().ToList();
            foreach (var b in behaviours) if (!b.started && Live(b)) { b.started = true; CallMessage(b, "Start", null, false); }
            foreach (var b in behaviours) if (Live(b)) CallMessage(b, "Update", null, false);
            foreach (var b in behaviours) if (Live(b)) RunInvokes(b);
            foreach (var b in AllBehaviours().ToList()) if (b.routines.Count > 0) RunRoutines(b);
            foreach (var b in behaviours) if (Live(b)) CallMessage(b, "LateUpdate", null, false);
            FlushDestroy();
            Input.EndFrame();
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.ToArray().Reverse());
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.destroyed) continue;
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].gameObject);
            }
        }
        static IEnumerable<MonoBehaviour> AllBehaviours() { return AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()); }
        static IEnumerable<MonoBehaviour> ActiveBehaviours() { return AllBehaviours().Where(Live); }

        internal static GameObject Find(string name)
        {
            if (name.StartsWith("/"))
            {
                var parts = name.Substring(1).Split(new[] { '/' }, 2);
                var r = roots.FirstOrDefault(g => g.name == parts[0] && !g.destroyed);
                if (r == null) return null;
                var t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            if (name.Contains("/"))
            {
                foreach (var g in AllObjects())
                {
                    var t = g.transform.Find(name.Substring(name.IndexOf('/') + 1));
                    if (g.name == name.Substring(0, name.IndexOf('/')) && t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
                m = ms.FirstOrDefault(x => x.GetParameters().Length == args) ?? ms.FirstOrDefault(x => x.GetParameters().Length <= 1);
            }
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name (private too); logs an exception and goes on.</summary>
        internal static bool CallMessage(MonoBehaviour target, string name, object value, bool passValue)
        {
            var m = FindMethod(target.GetType(), name, passValue && value != null ? 1 : 0);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target.gameObject.activeInHierarchy) StartRoutine(target, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        /// <summary>
        /// What the scene's serializer does: a serialized field (public, or [SerializeField]) of a string, list,
        /// array or [Serializable] class type is never null on a component of the scene.
        /// </summary>
        internal static void FillSerializedFields(object o, int depth)
        {
            // Filling stops once depth passes 3, a shallower limit than Unity's serializer, which
            // goes to ten levels.
            if (depth > 3) return;
            for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.GetValue(o) != null) continue;
                    var ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.IsSerializable
                        && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && ft.Namespace != "System")
                    { v = Activator.CreateInstance(ft); FillSerializedFields(v, depth + 1); }
                    if (v != null) f.SetValue(o, v);
                }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Awaken(mb);
        }
        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            CallMessage(mb, "Awake", null, false);
            if (mb.enabled && !mb.destroyed) CallMessage(mb, "OnEnable", null, false);
        }

        internal static void HierarchyActiveChanged(GameObject g, bool active)
        {
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (active)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) CallMessage(mb, "OnEnable", null, false);
                }
                else
                {
                    if (mb.awoken && mb.enabled) CallMessage(mb, "OnDisable", null, false);
                    mb.routines.Clear();
                }
            }
            foreach (var t in g.transform.Children())
                if (t.gameObject.mActiveSelf) HierarchyActiveChanged(t.gameObject, active);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { handle = new Coroutine() };
            r.stack.Push(e);
            owner.routines.Add(r);
            Step(r);
            if (r.handle.done) owner.routines.Remove(r);
            return r.handle;
        }

        static void RunRoutines(MonoBehaviour b)
        {
            foreach (var r in b.routines.ToArray())
            {
                // A routine of a disabled behaviour pauses here until the behaviour is enabled
                // again, whereas Unity keeps running the coroutines of a disabled behaviour and
                // stops them only when its object is deactivated or it is destroyed.
                if (!Live(b) && !r.handle.done) continue;
                if (!r.handle.done && Ready(r)) Step(r);
                if (r.handle.done) b.routines.Remove(r);
            }
        }

        static bool Ready(Routine r)
        {
            switch (r.waiting)
            {
                case null: return r.waitFrame < frameCount;
                case WaitForSeconds _: return Time.time >= r.waitUntil;
                case Coroutine c: return c.done;
                // WaitForEndOfFrame, and any yielded object not named above, is ready at the next
                // coroutine pass, which runs before LateUpdate and can fall in the same frame,
                // whereas Unity resumes WaitForEndOfFrame after LateUpdate and rendering.
                default: return true;
            }
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0 && !r.handle.done)
            {
                var e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); r.handle.done = true; return; }
                if (!more) { r.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator inner) { r.stack.Push(inner); continue; }
                r.waiting = y;
                r.waitFrame = frameCount;
                if (y is WaitForSeconds w) r.waitUntil = Time.time + w.seconds;
                return;
            }
            r.handle.done = true;
        }

        /// <summary>
        /// An Invoke here fires only while the behaviour is live, because Tick skips the others,
        /// though Unity also runs an Invoke on a disabled behaviour.
        /// </summary>
        static void RunInvokes(MonoBehaviour b)
        {
            foreach (var i in b.invokes.ToArray())
            {
                if (Time.time < i.at) continue;
                b.invokes.Remove(i);
                CallMessage(b, i.method, null, false);
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (!immediate) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); return; }
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.Children()) Destroy(t.gameObject, true);
                foreach (var c in g.components.ToArray()) DestroyComponent(c, g.activeInHierarchy);
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                else roots.Remove(g);
            }
            else if (obj is Component c)
            {
                bool active = c.gameObject != null && c.gameObject.activeInHierarchy;
                DestroyComponent(c, active);
                c.gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) CallMessage(mb, "OnDisable", null, false);
                CallMessage(mb, "OnDestroy", null, false);
                mb.routines.Clear();
                mb.invokes.Clear();
            }
            c.destroyed = true;
        }
        internal static void DestroyAfter(Object obj, float t) { timedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        static void FlushDestroy()
        {
            foreach (var p in timedDestroy.ToArray())
                if (Time.time >= p.Value) { timedDestroy.Remove(p); Destroy(p.Key, false); }
            var list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in list) Destroy(o, true);
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                var go = (GameObject)Clone(comp.gameObject, parent);
                int idx = comp.gameObject.components.IndexOf(comp);
                return go.components[idx];
            }
            if (!(original is GameObject src))
            {
                // Only a shallow copy is made here, so lists and nested objects are shared with
                // the original, whereas Unity's Instantiate copies serialized data in depth.
                var o = original.ShallowCopy();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>();
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            roots.Add(copy);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy) HierarchyActiveChangedAwake(copy);
            return copy;
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.mActiveSelf = src.mActiveSelf;
            map[src] = g;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)c.ShallowCopy();
                n.Attach(g);
                if (n is MonoBehaviour mb) { mb.awoken = false; mb.started = false; SetRoutineLists(mb); }
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var t in src.transform.children)
            {
                var child = CopyTree(t.gameObject, map);
                child.transform.SetParentRaw(g.transform);
            }
            return g;
        }
        static void SetRoutineLists(MonoBehaviour mb)
        {
            typeof(MonoBehaviour).GetField("routines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Routine>());
            typeof(MonoBehaviour).GetField("invokes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Invocation>());
        }
        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType || f.IsInitOnly && f.DeclaringType.Namespace == "UnityEngine") continue;
                    var v = f.GetValue(c);
                    if (v != null) f.SetValue(c, RemapValue(v, map));
                }
        }
        /// <summary>As Unity's serializer: references into the copied tree are remapped, also inside arrays, lists and [Serializable] classes (copied).</summary>
        static object RemapValue(object v, Dictionary<object, object> map)
        {
            if (map.TryGetValue(v, out var n)) return n;
            if (v is Array a && !a.GetType().GetElementType().IsValueType)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) != null) copy.SetValue(RemapValue(copy.GetValue(i), map), i);
                return copy;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var e in (System.Collections.IList)v) list.Add(e == null ? null : RemapValue(e, map));
                return list;
            }
            if (v is Object || !t.IsClass || !t.IsSerializable || t == typeof(string) || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            var o = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.FieldType.IsValueType && f.GetValue(o) != null) f.SetValue(o, RemapValue(f.GetValue(o), map));
            return o;
        }
        static void HierarchyActiveChangedAwake(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Awaken(mb);
            foreach (var t in g.transform.Children()) if (t.gameObject.mActiveSelf) HierarchyActiveChangedAwake(t.gameObject);
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : CustomYieldInstruction
    {
        /// <summary>
        /// isDone starts true, so an operation is finished the moment it is made, whereas Unity's
        /// operations complete over later frames.
        /// </summary>
        public virtual bool isDone { get; internal set; } = true;
        public override bool keepWaiting { get { return !isDone; } }
    }
}
