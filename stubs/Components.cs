// Stand-in for Unity, not the engine: the camera, sprites, 2D colliders, sound, input, time and random numbers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera on the active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.Active().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    /// <summary>
    /// A named blank placeholder: there is no art.
    /// </summary>
    public class Sprite : Object
    {
    }

    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask,
        VisibleOutsideMask
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public SpriteMaskInteraction maskInteraction;
    }

    /// <summary>
    /// Every 2D collider is treated as a circle around its object's position; scale does not count.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        internal abstract float Radius { get; }
    }

    /// <summary>
    /// Colliders here only trigger, so no collision ever reaches a script.
    /// </summary>
    public class Collision2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { return radius; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override float Radius
        {
            get { return Math.Max(size.x, size.y) / 2; }
        }
    }

    /// <summary>
    /// Plays nothing aloud: what played is recorded by the source's object name in Engine.played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.played.Add(name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }
    }

    public enum KeyCode
    {
        A,
        D,
        W,
        S,
        J,
        Space
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }
    }
}
