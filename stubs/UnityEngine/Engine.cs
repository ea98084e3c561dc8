// Stand-in for the Unity engine (see README.md): the frame loop, scenes, time, input, saved settings and the log.
// Engine is the host's side: play/ and the tests register scenes, load them, feed input and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame, deferAwake;
        internal static Scene active;
        internal static string pendingScene;

        public static IEnumerable<GameObject> SceneObjects { get { return objects; } }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Kill(go);
            scenes.Clear();
            destroys.Clear();
            coroutines.Clear();
            frame = deferAwake = 0;
            active = new Scene();
            pendingScene = null;
            Time.time = Time.levelLoadTime = 0f;
            Input.Reset();
            PlayerPrefs.DeleteAll();
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static bool LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) return false;
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.keepOnLoad).ToList()) Kill(go);
            active = new Scene(name, index);
            Time.levelLoadTime = Time.time;
            Console.WriteLine("scene: " + name);
            deferAwake++;
            try { scenes[index].Value(); }
            finally { deferAwake--; }
            AwakeAll(null);
            DestroyDue();
            return true;
        }

        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefab = true;
            objects.Remove(go);
            return go;
        }

        public static GameObject Find(string name)
        {
            return objects.Where(go => go.name == name).OrderBy(go => !go.activeInHierarchy).FirstOrDefault();
        }

        // As in Unity, a UI press reaches its button during a frame, after the scene's pending Start calls.
        public static bool PressUI(GameObject ui, Vector2 point)
        {
            StartPending();
            // The only checks here are the object's own raycast filters and its button, and
            // whether the object is active or covered is not checked; Unity's EventSystem finds
            // its target by a raycast.
            if (ui.GetComponents<ICanvasRaycastFilter>().Any(f => !f.IsRaycastLocationValid(point, null))) return false;
            var button = ui.GetComponent<UI.Button>();
            if (button == null || !button.enabled || !button.IsInteractable()) return false;
            button.onClick.Invoke();
            return true;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            // FixedUpdate runs exactly once each frame here; Unity may run it zero or several
            // times a frame.
            Send("FixedUpdate");
            Physics.Simulate();
            Send("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                bool alive = !c.owner.destroyed && c.owner.gameObject.activeInHierarchy;
                if (alive && (c.startFrame == frame || c.resumeAt > Time.time + 1e-4f)) continue;
                if (!alive || !Step(c)) coroutines.Remove(c);
            }
            DestroyDue();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        // The enabled scripts on active scene objects, each checked again when it is reached.
        static IEnumerable<MonoBehaviour> Scripts()
        {
            return objects.Where(go => go.activeInHierarchy).ToList()
                .SelectMany(go => go.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy);
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in Scripts().Where(mb => !mb.started))
            {
                mb.started = true;
                Messages.Send(mb, "Start");
            }
        }

        // Starts what has not started yet, then sends the message to every script.
        static void Send(string message)
        {
            StartPending();
            foreach (MonoBehaviour mb in Scripts()) Messages.Send(mb, message);
        }

        internal static bool Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            var wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
            c.startFrame = frame;
            return true;
        }

        internal static void Created(GameObject go) { objects.Add(go); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && deferAwake == 0 && c.gameObject.inScene && c.gameObject.activeInHierarchy) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Messages.Send(mb, "Awake");
        }

        // Awakes the scripts of the active objects under root (all of the scene when root is null) that have not woken yet.
        internal static void AwakeAll(GameObject root)
        {
            if (deferAwake > 0 || (root != null && !root.inScene)) return;
            foreach (GameObject go in objects.Where(go => go.activeInHierarchy && (root == null || IsUnder(go.transform, root.transform))).ToList())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(mb => !mb.awoken).ToList()) Awake(mb);
        }

        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        // A subtree was moved into or out of a prefab.
        internal static void Moved(GameObject go)
        {
            foreach (GameObject o in Tree(go))
            {
                objects.Remove(o);
                if (go.inScene) objects.Add(o);
            }
            AwakeAll(go);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (!ReferenceEquals(o, null)) destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        static void DestroyDue()
        {
            foreach (var d in destroys.Where(d => d.Value <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                Kill(d.Key);
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed || o is Transform) return;
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (!(o is GameObject go)) return;
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (Component part in go.components) part.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        // Instantiate: copies the hierarchy and its components; references into the copied hierarchy point at the copies.
        internal static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            deferAwake++;
            GameObject root;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) Remap(c, map);
                root.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
            }
            finally { deferAwake--; }
            AwakeAll(root);
            return (T)map[original];
        }

        static readonly System.Reflection.MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.SetActive(source.activeSelf);
            map[source] = go;
            Transform t = source.transform;
            if (t is RectTransform)
            {
                var rect = new RectTransform { gameObject = go };
                go.components[0] = rect;
            }
            go.transform.localPosition = t.localPosition;
            go.transform.localRotation = t.localRotation;
            go.transform.localScale = t.localScale;
            map[t] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)clone.Invoke(c, null);
                copy.gameObject = go;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in t.children) CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
        }
    }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 seconds here, while Unity's varies from frame to frame;
        /// Engine.Run(1) therefore runs 50 frames.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    /// <summary>
    /// KeyCode has only these two values here; GetKeyDown(KeyCode) looks them up as the key names
    /// "escape" and "m".
    /// </summary>
    public enum KeyCode { Escape, M }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly List<KeyValuePair<string, bool>> queued = new List<KeyValuePair<string, bool>>();
        static Vector3? click;
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Presses and releases are only queued; the next Engine.Frame applies them, for that
        /// frame's GetKeyDown and GetKeyUp, where Unity reads the device.
        /// </summary>
        public static void PressKey(string key) { queued.Add(new KeyValuePair<string, bool>(key, true)); }
        public static void ReleaseKey(string key) { queued.Add(new KeyValuePair<string, bool>(key, false)); }
        public static void Click(Vector3 screenPosition) { click = screenPosition; }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var k in queued)
            {
                if (k.Value && held.Add(k.Key)) down.Add(k.Key);
                if (!k.Value && held.Remove(k.Key)) up.Add(k.Key);
            }
            queued.Clear();
            mouseDown = click.HasValue;
            if (click.HasValue) mousePosition = click.Value;
            click = null;
        }

        internal static void Reset()
        {
            held.Clear();
            queued.Clear();
            click = null;
            NextFrame();
        }

        public static bool GetKey(string key) { return held.Contains(key); }
        public static bool GetKeyDown(string key) { return down.Contains(key); }
        public static bool GetKeyUp(string key) { return up.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLowerInvariant()); }
        /// <summary>
        /// Only button 0 exists here, and it is down only in the frame after Input.Click.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are gone when the process ends, where Unity's PlayerPrefs
        /// are saved.
        /// </summary>
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        /// <summary>
        /// Log output goes to standard error here, not to a Unity console.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Here the name is only recorded; Engine.Frame loads it after that frame's coroutines and
        /// destroys.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        /// <summary>
        /// Before any scene is loaded, this returns a default Scene with a null name.
        /// </summary>
        public static Scene GetActiveScene() { return Engine.active; }
    }
}
