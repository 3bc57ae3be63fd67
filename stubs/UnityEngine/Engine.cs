// Stand-in for the Unity engine: the play loop that Unity runs for a scene. It keeps the scene's
// objects, calls their messages in Unity's order, runs coroutines and destroys objects at the end
// of the frame. The start program builds the scene and drives it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 50;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int loading;

        public static int frameCount { get; private set; }

        /// <summary>Empties the world, as a new play session does.</summary>
        public static void Reset()
        {
            roots.Clear();
            prefabs.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            frameCount = 0;
            loading = 0;
            Time.deltaTime = 1f / FramesPerSecond;
            Input.Reset();
            // A fixed seed makes every session draw the same numbers, while Unity seeds its
            // generator differently each run.
            Random.InitState(0);
            mouseOver = null;
        }

        /// <summary>While the scene is loading, objects and components are created without messages.</summary>
        public static void BeginLoad() { loading++; }

        /// <summary>Ends the loading: every active object gets Awake then OnEnable, in scene order.</summary>
        public static void EndLoad()
        {
            loading--;
            if (loading == 0) foreach (GameObject root in roots.ToArray()) Activate(root);
        }

        internal static void EndSilently() { loading--; }

        /// <summary>Makes an object a prefab asset that Resources.Load finds under the path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.transform.SetParent(null, false);
            SetAsset(prefab, true);
            prefabs[path] = prefab;
        }

        internal static void SetAsset(GameObject go, bool isAsset)
        {
            go.isAsset = isAsset;
            if (isAsset) roots.Remove(go);
            foreach (Transform child in go.transform.children) SetAsset(child.gameObject, isAsset);
        }

        internal static void Register(GameObject go) { roots.Add(go); }

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Subtree(root)) yield return go;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            if (go.destroyed) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject sub in Subtree(child.gameObject)) yield return sub;
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        public static bool PathMatches(GameObject go, string path)
        {
            string full = PathOf(go);
            return path.StartsWith("/") ? full == path.Substring(1) : full == path || full.EndsWith("/" + path);
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (loading == 0 && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (loading > 0) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now)
            {
                foreach (GameObject sub in Subtree(go).ToArray())
                    foreach (Component c in sub.components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            StopCoroutines(mb, co => true);
                            if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                        }
            }
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledValue && !mb.onEnableCalled && mb.gameObject.activeInHierarchy) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading > 0 || !(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
            if (mb.enabledValue) Wake(mb);
            else if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, engine components, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.time = (float)frameCount / FramesPerSecond;
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && IsLive(mb))
                {
                    mb.started = true;
                    object result = Call(mb, "Start");
                    if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
                }
            // FixedUpdate runs exactly once per frame, with the same step as Update. Unity runs it
            // zero or more times a frame at its own fixed timestep.
            foreach (MonoBehaviour mb in live) if (mb.started && IsLive(mb)) Call(mb, "FixedUpdate");
            if (mouseOver != null && mouseOver.activeInHierarchy) SendToAll(mouseOver, "OnMouseOver", null);
            foreach (MonoBehaviour mb in live) if (mb.started && IsLive(mb)) Call(mb, "Update");
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) Guard(c.EngineUpdate);
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in live) if (mb.started && IsLive(mb)) Call(mb, "LateUpdate");
            ResumeCoroutines(true);
            Input.EndFrame();
            foreach (var pending in pendingDestroys.ToArray())
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
        }

        /// <summary>Runs frames for the given number of seconds of game time.</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames; i++) Frame();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.enabledValue && !mb.destroyed) live.Add(mb);
            return live;
        }

        static bool IsLive(MonoBehaviour mb) { return !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy; }

        // ---- what the host reports: the mouse and two colliders meeting ----

        static GameObject mouseOver;

        public static void MouseEnter(GameObject go)
        {
            if (mouseOver != null && mouseOver != go) MouseExit(mouseOver);
            mouseOver = go;
            // The object needs no collider here, whereas Unity sends mouse messages only to
            // objects that have a collider under the pointer.
            SendToAll(go, "OnMouseEnter", null);
            foreach (var handler in go.GetComponents<EventSystems.IPointerEnterHandler>()) Guard(() => handler.OnPointerEnter(new EventSystems.PointerEventData(null)));
        }

        public static void MouseExit(GameObject go)
        {
            if (mouseOver == go) mouseOver = null;
            SendToAll(go, "OnMouseExit", null);
            foreach (var handler in go.GetComponents<EventSystems.IPointerExitHandler>()) Guard(() => handler.OnPointerExit(new EventSystems.PointerEventData(null)));
        }

        public static void MouseClick(GameObject go)
        {
            if (mouseOver != go) MouseEnter(go);
            Input.PressKey(KeyCode.Mouse0);
            // Press and release happen in one call and OnMouseUp is never sent. Unity sends
            // OnMouseDown on the frame the button goes down, and OnMouseUp and OnMouseUpAsButton
            // on the frame it comes up.
            SendToAll(go, "OnMouseDown", null);
            SendToAll(go, "OnMouseUpAsButton", null);
            foreach (var handler in go.GetComponents<EventSystems.IPointerClickHandler>()) Guard(() => handler.OnPointerClick(new EventSystems.PointerEventData(null)));
        }

        /// <summary>Two trigger colliders meet (or part): each object gets the message with the other's collider.</summary>
        public static bool Trigger(Collider a, Collider b, bool enter)
        {
            // Only the enabled flags and whether the objects are active are checked. No isTrigger
            // flag or Rigidbody is needed, though Unity requires both before it sends trigger
            // messages.
            if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return false;
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            SendToAll(a.gameObject, message, b);
            SendToAll(b.gameObject, message, a);
            return true;
        }

        static void SendToAll(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) InvokeMessage(mb, message, argument);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (GameObject sub in Subtree(go).ToArray())
                {
                    foreach (Component c in sub.components.ToArray()) DestroyComponent(c, wasActive);
                    sub.destroyed = true;
                }
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                if (mb.onEnableCalled && wasActive) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.FullName + "." + name + "/" + parameterCount;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            methodCache[key] = found;
            return found;
        }

        static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo method = FindMethod(mb.GetType(), message, 0);
            return method == null ? null : Invoke(method, mb, null);
        }

        /// <summary>Calls a method as a message, with one argument or none; false when there is no such method.</summary>
        public static bool InvokeMessage(Component target, string methodName, object value)
        {
            MethodInfo one = FindMethod(target.GetType(), methodName, 1);
            MethodInfo none = FindMethod(target.GetType(), methodName, 0);
            if (one != null && (value != null || none == null))
                Invoke(one, target, new[] { Convert(value, one.GetParameters()[0].ParameterType) });
            else if (none != null)
                Invoke(none, target, null);
            else
                return false;
            return true;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Invokes a game method; an exception is logged and play goes on, as in Unity.</summary>
        public static object Invoke(MethodBase method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            string where = (e.StackTrace ?? string.Empty).Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? string.Empty;
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
            {
                co.finished = true;
                coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            co.waitingFor = null;
            co.resumeAt = frameCount;
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); moved = false; co.stack.Clear(); }
                if (co.finished) return;
                if (!moved)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.finished = true; coroutines.Remove(co); }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = current;
                if (current is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                object waiting = co.waitingFor;
                bool ready;
                if (waiting is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (waiting is WaitForSeconds) ready = Time.time >= co.resumeAt - 1e-4f;
                else if (waiting is WaitUntil until) ready = Predicate(until);
                else if (waiting is Coroutine other) ready = other.finished;
                else ready = co.resumeAt < frameCount;
                if (ready) Step(co);
            }
        }

        static bool Predicate(WaitUntil until)
        {
            try { return until.predicate(); }
            catch (Exception e) { LogException(e); return false; }
        }
    }
}
