// Stand-in for the Unity engine: math, time, input, camera, 2D physics and the plain components
// (sprites, sound, particles, animation), only as far as the scripts in src/ call them. Not Unity's code.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            var length = Mathf.Sqrt(d.sqrMagnitude);
            if (length <= maxDistanceDelta || length == 0) return target;
            var k = maxDistanceDelta / length;
            return new Vector3(current.x + d.x * k, current.y + d.y * k, current.z + d.z * k);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => min >= max ? min : generator.Next(min, max);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class Time
    {
        public static int frameCount;
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld, mouseWasHeld;
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !mouseWasHeld;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && mouseWasHeld;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    /// <summary>An orthographic camera looking along +z; nearer objects have smaller z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.Live<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 pixel)
        {
            var unit = 2 * orthographicSize / Screen.height;
            var at = transform.position;
            return new Vector3(at.x + (pixel.x - Screen.width / 2f) * unit, at.y + (pixel.y - Screen.height / 2f) * unit, at.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var unit = 2 * orthographicSize / Screen.height;
            var at = transform.position;
            return new Vector3((point.x - at.x) / unit + Screen.width / 2f, (point.y - at.y) / unit + Screen.height / 2f, 0);
        }

        public Ray ScreenPointToRay(Vector3 pixel) => new Ray { origin = ScreenToWorldPoint(pixel), direction = new Vector3(0, 0, 1) };
    }

    /// <summary>An axis-aligned box on its object.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1), offset;

        Vector2 Center => new Vector2(transform.position.x + offset.x, transform.position.y + offset.y);

        internal bool Contains(Vector2 p) => Math.Abs(p.x - Center.x) < size.x / 2 && Math.Abs(p.y - Center.y) < size.y / 2;

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(Center.x - other.Center.x) < (size.x + other.size.x) / 2 && Math.Abs(Center.y - other.Center.y) < (size.y + other.size.y) / 2;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        // With the zero direction of the scripts' camera rays this is a point query: the collider that
        // holds the point and lies nearest the camera.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Engine.Live<Collider2D>().Where(c => c.enabled && c.Contains(origin)).OrderBy(c => c.transform.position.z).FirstOrDefault()
        };
    }

    /// <summary>A named blank placeholder.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animation : Behaviour
    {
        public bool Play() => true;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class AudioClip : Object { }

    /// <summary>Plays no sound.</summary>
    public class AudioSource : Behaviour
    {
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}
