// Stand-in for the rest of the Unity engine (UnityEngine) that the game calls: values, time, screen,
// quality, camera, application, prefs, random numbers, logging and the blank components that carry
// meshes, materials, colliders, particles and sound. Nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color cyan => new Color(0, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        static byte ToByte(float f) => (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float time => (float)Engine.now;
        /// <summary>
        /// Follows the stepped frame clock, the same value as time; Unity's value is real time
        /// since startup and keeps running between frames.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.now;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, Windowed }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool allowHDR = true;
        public bool allowMSAA = true;

        /// <summary>
        /// Returns the first camera on an active object, enabled or not and with any tag; Unity
        /// returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public enum SystemLanguage { English }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string identifier => "com.DefaultCompany.Game";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory here and are lost when the process ends; Unity keeps them on
        /// disk between runs.
        /// </summary>
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);

        public Material(Shader shader) { }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public bool enabled = true;

        /// <summary>
        /// Both properties give the one shared material here, so setting material.color recolours
        /// every renderer using it; Unity's material getter first gives the renderer its own copy.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // No particles are simulated, so there are none to clear.
        public void Clear() { }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
    }
}
