// Stand-in for the Unity engine: the engine members that the scripts in src/ call, doing their plain
// work with no rendering, physics or sound. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // The object leaves the scene at the end of the frame.
        public static void DestroyObject(Object obj)
        {
            SceneManager.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        // A new object joins the loaded scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name on each script of the object, as the physics engine sends
        // OnTriggerEnter2D and the others.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                script.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // The engine calls its messages by name, private ones too; one with a parameter gets the value.
        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    // No physics step: the velocity stays as set, and MovePosition moves the body at once.
    public class Rigidbody2D : Component
    {
        public Vector3 velocity;

        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Sprite sprite;
    }

    // Keeps the parameters that the scripts set, for the host to read.
    public class Animator : Component
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { values[name] = value; }

        public void SetBool(string name, bool value) { values[name] = value; }
    }

    public class AudioClip : Object { }

    // No sound device: playing prints one line naming the object and the clip.
    public class AudioSource : Component
    {
        public float volume = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { Console.WriteLine($"[sound] {gameObject.name}: {clip?.name}"); }

        public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine($"[sound] {gameObject.name}: {clip?.name}"); }

        public void Pause() { isPlaying = false; }

        public void UnPause() { isPlaying = true; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        // Host: the value held on an axis from now on.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void ResetInputAxes()
        {
            axes.Clear();
            held.Clear();
            down.Clear();
        }

        // A button is down only in the first frame in which its value is held above 0.
        internal static void NextFrame()
        {
            down.Clear();
            foreach (KeyValuePair<string, float> axis in axes)
            {
                if (axis.Value <= 0)
                    held.Remove(axis.Key);
                else if (held.Add(axis.Key))
                    down.Add(axis.Key);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        // The length of each frame that the host runs.
        public static float unscaledDeltaTime = 1f / 60;

        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxExclusive) => minInclusive + (float)random.NextDouble() * (maxExclusive - minInclusive);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Math.Clamp((value - a) / (b - a), 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear => new Color(0, 0, 0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => this * (1 / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    // Ends the game: the host stops once hasQuit is set.
    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            Console.WriteLine("[quit] the game ends");
            hasQuit = true;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeFieldAttribute : Attribute { }
}
