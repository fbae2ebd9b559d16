// A plain stand-in for the Unity engine (UnityEngine), not the real one: only the members that the
// game's scripts and the example call, written from those callers. The frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here; Unity's Instantiate also takes a component and
            // returns the matching component of the copy.
            return (T)(Object)((GameObject)(Object)original).Clone(null);
        }

        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing here, unlike Unity, which removes it.
            if (obj is GameObject go) Engine.destroying.Add(go);
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !(o is GameObject g && g.destroyed) && !(o is Component c && c.gameObject.destroyed);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// A new behaviour wakes in the next Engine.Step here; Unity calls Awake inside
        /// AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default(T);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            // Turning an object off sends no OnDisable here, unlike Unity, which does.
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Enabled(this);
        }

        // Instantiate: a copy with its children and components, each component's fields as they were.
        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name, transform.GetType());
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.CopyFrom(transform, parent);
            foreach (var c in components)
            {
                if (c is Transform) continue;
                // Fields are copied as they are, so a reference to the original or its children
                // still points there; Unity's Instantiate points such references at the copies.
                var d = c.Copy();
                d.gameObject = copy;
                copy.components.Add(d);
            }
            foreach (var child in transform.children.ToArray()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        internal override Component Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            // A copy wakes in the next Engine.Step here; Unity runs Awake during Instantiate.
            c.awoken = false;
            return c;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.Start(new Coroutine { owner = this, routine = routine });
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var routine = (IEnumerator)Engine.Send(this, methodName, value);
            return Engine.Start(new Coroutine { owner = this, routine = routine, name = methodName });
        }

        public void StopCoroutine(string methodName)
        {
            Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.RemoveAll(c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int frame;
        internal float until;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 angles;
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 localEulerAngles
        {
            get { return angles; }
            set { angles = new Vector3(Mathf.Repeat(value.x), Mathf.Repeat(value.y), Mathf.Repeat(value.z)); }
        }

        // Parents are not rotated or scaled here: a rotation is the object's own.
        public Quaternion rotation { get { return new Quaternion { eulerAngles = angles }; } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Anchor() + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position - Anchor(); }
        }

        internal virtual Vector3 Anchor() { return Vector3.zero; }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void Rotate(float x, float y, float z)
        {
            localEulerAngles = angles + new Vector3(x, y, z);
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }

        public void SetAsLastSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        internal virtual void CopyFrom(Transform t, Transform newParent)
        {
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            localPosition = t.localPosition;
            localScale = t.localScale;
            angles = t.angles;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // A child's local position counts from its anchor in the parent's rectangle.
        internal override Vector3 Anchor()
        {
            var p = parent as RectTransform;
            if (p == null) return Vector3.zero;
            return new Vector3((anchorMin.x - p.pivot.x) * p.sizeDelta.x, (anchorMin.y - p.pivot.y) * p.sizeDelta.y, 0);
        }

        internal override void CopyFrom(Transform t, Transform newParent)
        {
            base.CopyFrom(t, newParent);
            var r = (RectTransform)t;
            sizeDelta = r.sizeDelta;
            anchorMin = r.anchorMin;
            pivot = r.pivot;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Abs(float f) { return Math.Abs(f); }
        internal static float Repeat(float angle) { angle %= 360; return angle < 0 ? angle + 360 : angle; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// NextDouble never reaches 1, so max is never returned here, unlike Unity, whose float
        /// Range includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory here and Engine.Reset clears them, unlike Unity, which keeps
        /// them between runs.
        /// </summary>
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { return ints.TryGetValue(key, out var v) ? v : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Quit here only raises quitting and the program keeps running, unlike Unity, which ends
        /// the player.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }
        internal static void Clear() { quitting = null; }
    }

    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        public float speed = 1;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        // A silent placeholder clip of that many samples.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;
        float end;

        public bool isPlaying { get { return playing && (loop || Time.time < end); } }

        public void Play()
        {
            playing = clip != null;
            end = Time.time + (clip == null ? 0 : clip.length);
        }

        public void Stop() { playing = false; }
    }
}
