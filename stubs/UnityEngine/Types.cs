// Stand-in for the Unity engine, not Unity itself: its value types, and the sound, rendering and UI parts the
// scripts call. Nothing is drawn and no sound is made: these keep what is set on them, and AudioSource.Play
// prints the clip's name on the console in place of a sound device.
using System;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : this;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    // Euler angles in degrees, applied about z, then x, then y, as in Unity.
    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new(0, 0, 0, 1);
        public static Quaternion Euler(float x, float y, float z) => About(1, y) * About(0, x) * About(2, z);
        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        public Vector3 eulerAngles => new(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

        static Quaternion About(int axis, float degrees)
        {
            float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
            return new(axis == 0 ? sin : 0, axis == 1 ? sin : 0, axis == 2 ? sin : 0, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            var twice = Vector3.Cross(axis, v) * 2;
            return v + twice * q.w + Vector3.Cross(axis, twice);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color clear => new(0, 0, 0, 0);
        public static Color black => new(0, 0, 0, 1);
        public static Color red => new(1, 0, 0, 1);
        public static Color green => new(0, 1, 0, 1);
    }

    public record struct Bounds(Vector3 center, Vector3 size)
    {
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
    }

    public static class Mathf
    {
        public static float InverseLerp(float a, float b, float value) => a != b ? Math.Clamp((value - a) / (b - a), 0, 1) : 0;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume, pitch;
        public bool loop;
        float end = float.NegativeInfinity;

        // Playing for the clip's length; a looping source plays on, as nothing here stops one.
        public bool isPlaying => Time.time < end;

        public void Play()
        {
            Debug.Log("Sound: " + clip.name);
            end = loop ? float.PositiveInfinity : Time.time + clip.length;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material material = new();
    }

    public class LineRenderer : Component
    {
        public bool enabled;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour { }

    // The start's seam for a UI button: onClick is what a click runs.
    public class Button : MonoBehaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
