// A plain stand-in for the Unity engine, not Unity itself: the maths, sound, sprite, animator and
// saved-settings types that the game's scripts and the example call, and nothing more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Rotates about z, then x, then y, by these angles in degrees.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return About(0, 1, 0, euler.y) * About(1, 0, 0, euler.x) * About(0, 0, 1, euler.z);
        }

        static Quaternion About(float axisX, float axisY, float axisZ, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float sin = (float)Math.Sin(half);
            return new Quaternion(axisX * sin, axisY * sin, axisZ * sin, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        /// <summary>
        /// Turns from a toward b along the shorter arc, t clamped to 0..1.
        /// </summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double angle = Math.Acos(Math.Min(dot, 1));
            if (angle < 1e-4)
            {
                return b;
            }
            float fromA = (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle));
            float fromB = (float)(Math.Sin(t * angle) / Math.Sin(angle));
            return new Quaternion(a.x * fromA + b.x * fromB, a.y * fromA + b.y * fromB, a.z * fromA + b.z * fromB, a.w * fromA + b.w * fromB);
        }

        /// <summary>
        /// The angles that Euler takes, each in 0..360 degrees.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        static float Degrees(double radians)
        {
            double degrees = radians * 180 / Math.PI;
            return (float)(degrees < 0 ? degrees + 360 : degrees);
        }
    }

    public static class Mathf
    {
        public static float Log10(float f)
        {
            return (float)Math.Log10(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// From min up to but not including max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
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
    }

    /// <summary>
    /// A silent clip: only its length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Plays nothing aloud: a source is playing from Play until its clip's length of scaled time has
    /// passed.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float startTime = float.NegativeInfinity;

        /// <summary>
        /// With a null clip this throws, whereas Unity reports false. It also counts scaled time,
        /// while a real source keeps playing whatever Time.timeScale is, so at scale 0 this stays
        /// true.
        /// </summary>
        public bool isPlaying => Time.time < startTime + clip.length;

        public void Play()
        {
            startTime = Time.time;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Draws nothing: it keeps its parameters and the state last played.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public string stateName { get; private set; }

        /// <summary>
        /// Any name is stored here, and GetFloat then returns it. Unity warns on a parameter the
        /// controller does not define and keeps nothing.
        /// </summary>
        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0;
        }

        /// <summary>
        /// Any name becomes stateName, with no check against a controller. Unity warns on a state
        /// that does not exist and leaves the current state as it is.
        /// </summary>
        public void Play(string stateName)
        {
            this.stateName = stateName;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// Saved settings, kept in a small file outside the repository between starts.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColorSwitch", "playerprefs.txt");
        static Dictionary<string, float> prefs;

        static Dictionary<string, float> Prefs()
        {
            if (prefs == null)
            {
                prefs = new Dictionary<string, float>();
                foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    string[] pair = line.Split('=');
                    prefs[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
                }
            }
            return prefs;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Prefs().TryGetValue(key, out float value) ? value : defaultValue;
        }

        /// <summary>
        /// The value stays in memory and reaches the file only through Save. Unity also writes the
        /// prefs when the application quits.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Prefs()[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, Prefs().Select(pair => pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, float>();
            File.Delete(file);
        }
    }
}
