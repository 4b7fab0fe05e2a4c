// Stand-in for the Unity engine's value types, physics, sound, rendering, input, saved settings, scenes, UI and
// Social API: only what the game's scripts use, under Unity's names. There is no renderer, no sound and no
// sign-in or leaderboard service here: sign-in succeeds, scores are kept by board, and a shown board is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
        public float magnitude => MathF.Sqrt(Dot(this, this));
        /// <summary>
        /// Unity gives a zero vector for one too small to normalize; here a zero vector divides by
        /// zero and gives NaN.
        /// </summary>
        public Vector3 normalized => this / magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
        public static Quaternion identity => new(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
        /// Turns forward (0, 0, 1) onto the direction with no roll: a turn about up, after a tilt about right.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Turn(MathF.Atan2(f.x, f.z), Vector3.up) * Turn(-MathF.Asin(f.y), new Vector3(1, 0, 0));
        }
        static Quaternion Turn(float angle, Vector3 axis)
        {
            var a = axis * MathF.Sin(angle / 2);
            return new(a.x, a.y, a.z, MathF.Cos(angle / 2));
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
            float angle = MathF.Acos(Math.Min(dot * sign, 1)), sin = MathF.Sin(angle);
            float wa = sin < 1e-5f ? 1 - t : MathF.Sin((1 - t) * angle) / sin, wb = (sin < 1e-5f ? t : MathF.Sin(t * angle) / sin) * sign;
            return new(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }
    }

    public struct Color
    {
        /// <summary>
        /// Unity's blue is (0, 0, 1, 1); this stub gives the default, all zero.
        /// </summary>
        public static Color blue => default;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { } // nothing draws: there is no renderer
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    /// A sphere of radius around its object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            var best = float.MaxValue;
            foreach (var c in Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()))
            {
                var toCentre = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction), gap = c.radius * c.radius - Vector3.Dot(toCentre, toCentre) + along * along;
                if (toCentre.magnitude <= c.radius || gap < 0)
                    continue;
                var distance = along - MathF.Sqrt(gap);
                if (distance < 0 || distance >= best)
                    continue;
                best = distance;
                hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * distance };
            }
            return hit.collider != null;
        }
    }

    /// Moves nothing by itself: a force only adds force / mass to the velocity.
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        /// <summary>
        /// Unity's AddForce by default scales by the physics step; this adds the whole force / mass
        /// at once, as Unity's impulse mode does.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force / mass;
    }

    public class Renderer : Component
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public class Material
    {
        readonly Dictionary<string, Texture> textures = new();
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture mainTexture { get => textures.GetValueOrDefault("_MainTex"); set => textures["_MainTex"] = value; }
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float level = 1;
        public float volume { get => level; set => level = Math.Clamp(value, 0, 1); }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum KeyCode { F }

    public static class Input
    {
        /// The keys that the host holds down, by Unity's names ("f").
        public static readonly HashSet<string> held = new();
        /// <summary>
        /// Unity throws for a key name it does not know; here any name not held gives false.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString().ToLower());
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps these on disk between runs; here they live in memory for the process, and
        /// Host.Clear leaves them.
        /// </summary>
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class AsyncOperation { }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) => callback(true);
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new();
        public static readonly Dictionary<string, List<long>> boards = new();
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = boards.GetValueOrDefault(board, new()).Append(score).ToList();
            callback(true);
        }
        public static void ShowLeaderboardUI()
        {
            foreach (var board in boards.Keys)
                Show(board, "");
        }
        internal static void Show(string board, string scope) =>
            Console.WriteLine($"Leaderboard {board}{scope}: {string.Join(", ", boards.GetValueOrDefault(board, new()).OrderDescending())}");
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// For the host to read: the scenes are not part of this project.
        public static string loadingScene;
        /// <summary>
        /// Unlike Unity, no scene is loaded and the returned operation reports nothing.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loadingScene = sceneName;
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { AllTime }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) => Social.Show(leaderboardID, $" ({timeScope})");
    }
}
