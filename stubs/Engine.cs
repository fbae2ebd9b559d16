// A plain stand-in for the Unity engine's player loop, not the real one: the host (the example)
// builds a scene, then runs it one frame at a time with Step and presses keys with Press.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<GameObject> destroying = new List<GameObject>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Forgets the scene, the settings and the clock, so that a new scene starts afresh.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroying.Clear();
            Input.down.Clear();
            PlayerPrefs.ints.Clear();
            Application.Clear();
            Physics2D.Clear();
            DG.Tweening.ShortcutExtensions.tweens.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
        }

        // Input.GetKeyDown(key) is true during the next frame.
        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
        }

        public static void Step(float frameTime)
        {
            Time.frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            // New components, or those whose object became active: all Awakes, then the Starts.
            var fresh = Behaviours().Where(b => !b.awoken).ToList();
            foreach (var b in fresh)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.enabled) Send(b, "OnEnable");
            }
            foreach (var b in fresh)
                if (b.enabled) Send(b, "Start");

            Physics2D.Step(objects.Where(o => o.activeInHierarchy).ToList());

            foreach (var b in Behaviours())
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");

            foreach (var c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.gameObject.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (Time.frameCount > c.frame && Time.time >= c.until) Resume(c);
            }

            DG.Tweening.ShortcutExtensions.Step();
            Input.down.Clear();
            foreach (var go in destroying.ToArray())
            {
                go.transform.SetParent(null);
                Remove(go);
            }
            destroying.Clear();
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) Remove(child.gameObject);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        // OnEnable again for what SetActive(true) has turned on.
        internal static void Enabled(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>())
                if (b.awoken && b.enabled) Send(b, "OnEnable");
            foreach (var child in go.transform.children)
                if (child.gameObject.activeSelf) Enabled(child.gameObject);
        }

        internal static Coroutine Start(Coroutine c)
        {
            if (Resume(c)) coroutines.Add(c);
            return c;
        }

        // Runs the body up to its next yield: 0 or null waits one frame, WaitForSeconds scaled time.
        static bool Resume(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return false;
            }
            c.frame = Time.frameCount;
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }

        // Messages are found by name, whatever their access.
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        internal static object Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = Method(b.GetType(), message);
            return m == null ? null : m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }
}
