// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): value types, math, input, time,
// saved preferences and the components whose state the scripts set (animator, audio, sprites, camera), kept so it can be read.
// No rendering, sound output or animation clips.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() { this = normalized; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        /// <summary>
        /// Compares exactly, where Unity's == treats nearly equal vectors as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override bool Equals(object o) { return o is Vector2 v && v == this; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        /// <summary>
        /// Compares exactly here as well, unlike Unity's approximate ==, so CallHole's check
        /// against Vector3.zero needs an exact zero.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(float x, float y, float z) {
            double r = Math.PI / 360;
            double cx = Math.Cos(x * r), sx = Math.Sin(x * r), cy = Math.Cos(y * r), sy = Math.Sin(y * r), cz = Math.Cos(z * r), sz = Math.Sin(z * r);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
                                  (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }

        // The rotation whose z axis looks along forward and whose y axis is as near to up as it can be.
        public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
            // A zero forward gives (0, 0, 0.5, 0), which is not a unit quaternion, where Unity
            // returns identity.
            Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized, u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0) {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z) {
                float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z) {
                float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp(t, 0, 1);
            Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public override string ToString() { return string.Format("RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a); }
    }

    public struct Bounds {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public struct LayerMask {
        static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        // Layers are named as the scripts and the host first ask for them.
        public static int NameToLayer(string name) {
            // Unity returns -1 for an unknown name; here the name takes the next free layer, 8 for
            // the first one, then 9 and so on.
            int i = names.IndexOf(name);
            if (i >= 0) return i;
            while (names.Count < 8) names.Add("");
            names.Add(name);
            return names.Count - 1;
        }

        public static int GetMask(params string[] layerNames) { return layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n)); }
    }

    public static class Mathf {
        public const float NegativeInfinity = float.NegativeInfinity;
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        // Moves current towards target like a critically damped spring that reaches it in about smoothTime.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
            float dt = Time.deltaTime;
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (currentVelocity + omega * change) * dt;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (target - current > 0 == output > target) {
                output = target;
                currentVelocity = 0;
            }
            return output;
        }
    }

    public static class Random {
        /// <summary>
        /// The seed is fixed at 1, so every run draws the same sequence, unlike Unity, which seeds
        /// differently each run.
        /// </summary>
        internal static System.Random rng = new System.Random(1);
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Never returns max, because NextDouble stays below 1, while Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }

        public static Vector3 insideUnitSphere {
            get {
                while (true) {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1) return v;
                }
            }
        }
    }

    public static class Time {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    /// <summary>
    /// The numbers differ from Unity's, where for example Space is 32, and only these keys exist.
    /// </summary>
    public enum KeyCode {
        None, Space, A, D, I, J, K, L, S, W,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button11, Joystick1Button15,
        Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19
    }

    public static class Input {
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.up.Contains(key); }
    }

    public static class Application {
        public static string loadedLevelName = "";
        public static bool isEditor { get { return false; } }
        public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); }
        /// <summary>
        /// Only sets a flag and the program keeps running, unlike Unity's Quit in a built player.
        /// </summary>
        public static void Quit() { Engine.QuitCalled = true; }
    }

    public static class Screen {
        /// <summary>
        /// These are fixed at 1920x1080 and writable, while Unity's are read-only and follow the
        /// real screen.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    // Saved in Engine.PrefsFile, one "key<TAB>value" a line, so that a second run sees them.
    public static class PlayerPrefs {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values {
            get {
                if (values == null || loadedFrom != Engine.PrefsFile) {
                    loadedFrom = Engine.PrefsFile;
                    values = File.Exists(loadedFrom)
                        ? File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Save() {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        /// <summary>
        /// Rewrites the whole file on every set, where Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class AudioClip : Object {
        public float length;
        public AudioClip(string name = "clip", float length = 1) { this.name = name; this.length = length; }
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        public float spatialBlend;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.time < startedAt + clip.length); } }
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
    }

    public class RuntimeAnimatorController : Object {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    // Keeps what the scripts set; State is the state last played. No clips run.
    public class Animator : Behaviour {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] public string State = "";
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { State = stateName; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays true because nothing consumes it, while in Unity a transition that
        /// uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
    }

    public class Sprite : Object {
        public Bounds bounds;
        public Sprite(string name, Vector2 size) { this.name = name; bounds = new Bounds(Vector3.zero, size); }
    }

    public class Material : Object {
        public Material(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material;
        public bool flipX;

        public Bounds bounds {
            get {
                Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size, s = transform.lossyScale;
                // The bounds are always centred on the transform position, ignoring the sprite's
                // pivot, which offsets Unity's sprite bounds.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class ParticleSystem : Component {
        [NonSerialized] public int Plays;
        public void Play() { Plays++; }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public static Camera main {
            get {
                GameObject o = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault();
                return o == null ? null : o.GetComponent<Camera>();
            }
        }
    }

    public class Canvas : Behaviour {
        public Camera worldCamera;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // The scene changes at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.nextScene = sceneName; }
    }
}
