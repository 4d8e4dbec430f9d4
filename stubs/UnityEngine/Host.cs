// Stands in for the Unity engine: the host's side of it (no Unity counterpart). The host program
// registers the scenes, drives the frame loop, feeds input and hears what the engine reports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances time by exactly this step, scaled by Time.timeScale, unlike Unity,
        /// where deltaTime is measured from the real frame duration.
        /// </summary>
        public const float Step = 1f / 60f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<KeyValuePair<MonoBehaviour, string>> invokes = new List<KeyValuePair<MonoBehaviour, string>>();
        static readonly List<double> invokeTimes = new List<double>();
        static readonly List<KeyValuePair<Object, double>> destroyLater = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly HashSet<string> shaders = new HashSet<string>();
        internal static bool building;
        static int pendingScene = -1;

        internal static event Action TweenPhase;
        internal static event Action Resetting;

        public static event Action<string> Logged;
        public static event Action<AudioClip> Played;
        public static event Action Vibrated;
        public static event Action<string> ScreenshotTaken;

        public static string PrefsPath { get; set; }
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> SceneRoots
        {
            get
            {
                foreach (GameObject go in roots.ToArray())
                    if (!go.destroyed && !go.asset)
                        yield return go;
            }
        }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
        public static void RegisterShader(string name) { shaders.Add(name); }
        internal static bool HasShader(string name) { return shaders.Contains(name); }

        public static void MarkAsset(GameObject root) { root.asset = true; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                Input.held.Add(key);
            else
                Input.held.Remove(key);
        }

        public static void SetPointer(Vector2 screenPos, bool pressed)
        {
            Input.pointer = screenPos;
            Input.pointerDown = pressed;
        }

        internal static void Log(string line)
        {
            if (Logged != null)
                Logged(line);
            else
                Console.WriteLine(line);
        }

        internal static void ReportPlayed(AudioClip clip) { if (Played != null) Played(clip); }
        internal static void ReportVibration() { if (Vibrated != null) Vibrated(); }
        internal static void ReportScreenshot(string path) { if (ScreenshotTaken != null) ScreenshotTaken(path); }

        internal static void Register(GameObject go) { roots.Add(go); }
        internal static void Register(Component c) { components.Add(c); }

        // Awake / OnEnable / OnDisable for every behaviour under go.
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    mb.Sync();
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        public static void Start(int buildIndex) { LoadScene(buildIndex); }

        internal static void RequestScene(int buildIndex) { pendingScene = buildIndex; }

        static void LoadScene(int buildIndex)
        {
            DestroyAll();
            building = true;
            try
            {
                scenes[buildIndex]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in roots.ToArray())
                if (!go.asset)
                    Refresh(go);
        }

        public static void Frame()
        {
            Time.frames++;
            Time.unscaledDeltaTime = Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.unscaledNow += Step;

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.awoken && mb.enabledCalled && !mb.destroyed)
                {
                    mb.started = true;
                    mb.Call("Start");
                }

            // Physics advances exactly once per frame here, whereas Unity runs physics on its own
            // fixed timestep, zero or more times per rendered frame.
            Physics.Step();

            // Frame calls Start and Update by name but never LateUpdate, which Unity calls on
            // every enabled behaviour after all Update calls.
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabledCalled && !mb.destroyed)
                    mb.Call("Update");

            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.waitKind == 3 || Time.frames <= c.frame)
                    continue;
                if ((c.waitKind == 1 && Time.now + 1e-6 < c.resumeAt) || (c.waitKind == 2 && Time.unscaledNow + 1e-6 < c.resumeAt))
                    continue;
                Advance(c);
            }

            for (int i = 0; i < invokes.Count; i++)
            {
                if (Time.now + 1e-6 < invokeTimes[i])
                    continue;
                KeyValuePair<MonoBehaviour, string> call = invokes[i];
                invokes.RemoveAt(i);
                invokeTimes.RemoveAt(i);
                i--;
                if (!call.Key.destroyed)
                    call.Key.Call(call.Value);
            }

            if (TweenPhase != null)
                TweenPhase();

            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.waitKind == 3)
                    Advance(c);

            // Queued destructions run after the end-of-frame coroutines, so an object queued with
            // no delay is still present when those coroutines resume. Unity destroys such objects
            // before rendering, so before WaitForEndOfFrame resumes.
            for (int i = 0; i < destroyLater.Count; i++)
                if (Time.now + 1e-6 >= destroyLater[i].Value)
                {
                    Object o = destroyLater[i].Key;
                    destroyLater.RemoveAt(i--);
                    DestroyNow(o);
                }

            Input.EndFrame();
            foreach (Coroutine c in running)
                if (c.done)
                    c.owner.coroutines.Remove(c);
            running.RemoveAll(c => c.done);
            components.RemoveAll(c => c.destroyed);
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    list.Add(mb);
            }
            return list;
        }

        // The components of active scene objects.
        internal static List<T> Live<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed && c.owner.activeInHierarchy && !c.owner.IsAsset)
                    list.Add((T)(object)c);
            return list;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            owner.coroutines.Add(c);
            running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done || c.owner.destroyed)
            {
                c.done = true;
                c.owner.coroutines.Remove(c);
                return;
            }
            object y = c.routine.Current;
            c.frame = Time.frames;
            c.waitKind = 0;
            // Only WaitForSeconds, WaitForSecondsRealtime and WaitForEndOfFrame are honoured. Any
            // other yielded value resumes the next frame, including another coroutine, a nested
            // IEnumerator or WaitUntil. Unity instead waits for the nested routine to finish or
            // for the condition to hold.
            if (y is WaitForSeconds)
            {
                c.waitKind = 1;
                c.resumeAt = Time.now + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForSecondsRealtime)
            {
                c.waitKind = 2;
                c.resumeAt = Time.unscaledNow + ((WaitForSecondsRealtime)y).seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                c.waitKind = 3;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new KeyValuePair<MonoBehaviour, string>(owner, methodName));
            invokeTimes.Add(Time.now + time);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if ((object)obj != null)
                destroyLater.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c != null)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                        Retire(mb);
                    c.destroyed = true;
                    c.owner.components.Remove(c);
                }
                obj.destroyed = true;
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Flatten(go, tree);
            DestroyTree(tree);
        }

        // OnDisable for every behaviour first, then OnDestroy, as Unity does when a scene unloads.
        static void DestroyTree(List<GameObject> tree)
        {
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.enabledCalled)
                    {
                        mb.enabledCalled = false;
                        mb.Call("OnDisable");
                    }
                }
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                        Retire(mb);
                    c.destroyed = true;
                }
            foreach (GameObject g in tree)
            {
                if (g.transform.parent != null)
                    g.transform.parent.children.Remove(g.transform);
                else
                    roots.Remove(g);
                g.destroyed = true;
            }
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                mb.Call("OnDisable");
            }
            mb.StopAllCoroutines();
            if (mb.awoken && !mb.destroyed)
                mb.Call("OnDestroy");
        }

        static void Flatten(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
                Flatten(child.gameObject, list);
        }

        static void DestroyAll()
        {
            List<GameObject> tree = new List<GameObject>();
            foreach (GameObject go in roots.ToArray())
                if (!go.destroyed)
                    Flatten(go, tree);
            DestroyTree(tree);
            roots.Clear();
            components.Clear();
            running.Clear();
            invokes.Clear();
            invokeTimes.Clear();
            destroyLater.Clear();
            Physics.overlaps.Clear();
        }

        // Destroys every object, as when the app closes.
        public static void Shutdown() { DestroyAll(); }

        // Shutdown, then a clean engine: time, input, tweens and scenes start over.
        public static void Reset()
        {
            DestroyAll();
            scenes.Clear();
            shaders.Clear();
            pendingScene = -1;
            QuitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.Reset();
            PlayerPrefs.Reload();
            Input.held.Clear();
            Input.pointerDown = false;
            Input.EndFrame();
            if (Resetting != null)
                Resetting();
        }

        // Instantiate: clones the hierarchy and each component's serialized state; references into the
        // cloned hierarchy point at the clone's own copies.
        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                if (parent != null)
                    clone.transform.SetParent(parent, false);
                if (placed)
                {
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                }
            }
            finally
            {
                building = wasBuilding;
            }
            Refresh(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.activeField = source.activeField;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly object Skip = new object();

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    object value = CloneValue(f.GetValue(source), map);
                    if (value != Skip)
                        f.SetValue(target, value);
                }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the copy, whereas Unity's serializer gives fields of
            // serializable class, array and list types a new empty instance instead.
            if (value == null)
                return null;
            Object o = value as Object;
            if ((object)o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
                return value;
            UnityEventBase e = value as UnityEventBase;
            if (e != null)
                return e.CloneWith(target => (Object)CloneValue(target, map));
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
