// Stand-in for the Unity engine's built-in components and assets. No renderer, physics or audio output:
// they hold their values and do nothing else.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { public int width { get; set; } }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        /// <summary>
        /// Keeps only the width; Unity's Texture2D also keeps the height, format and mipmap
        /// setting.
        /// </summary>
        public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; }
        /// <summary>
        /// Copies nothing, unlike Unity, which reads screen pixels into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int x, int y) { }
        public void Apply() { }
        /// <summary>
        /// Always empty here; Unity returns the encoded PNG.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public enum TextureFormat { RGB24 = 3 }
    public class Font : Object { }
    public class AudioClip : Object { public float length { get; set; } }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>An orthographic camera: it maps screen points to the world and back; it draws nothing.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 6.4f;
        public static Camera main
        {
            // Falls back to any camera when none is tagged MainCamera, and passes over no disabled
            // camera; Unity's Camera.main then gives null and takes enabled cameras only.
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? Object.FindObjectOfType<Camera>(); }
        }
        float unitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / unitsPerPixel + Screen.width / 2f, (w.y - c.y) / unitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
        /// <summary>
        /// Always points along world +z, ignoring the camera's rotation.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { var w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, transform.position.z), Vector3.forward); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        /// <summary>Playing lasts as long as the clip says (zero for missing art), or until stopped when looping.</summary>
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime < playEnd); } }
        bool playing; float playEnd;
        public void Play() { playing = true; playEnd = Time.unscaledTime + (clip != null ? clip.length : 0); }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public class Animator : Behaviour
    {
        public void Play(string state) { }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        /// <summary>
        /// Always false here, as nothing sets playing; a Unity particle system plays on awake by
        /// default.
        /// </summary>
        public bool isPlaying { get { return playing; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        internal MinMaxCurve rateValue = new MinMaxCurve(10);
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            [Obsolete] public MinMaxCurve rate { get { return ps.rateValue; } set { ps.rateValue = value; } }
        }
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float c) { constantMin = constantMax = c; }
        }
    }

    public enum ForceMode2D { Impulse = 1 }
    public enum RigidbodyType2D { Kinematic = 1 }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public float mass { get; set; } = 1;
        /// <summary>The last force asked for; there is no physics to apply it.</summary>
        public Vector2 LastForce;
        public void AddForce(Vector2 f) { LastForce = f; }
        public void AddForce(Vector2 f, ForceMode2D mode) { LastForce = f; if (mode == ForceMode2D.Impulse) velocity += f / mass; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class Collision2D
    {
        public Collider2D collider { get; set; }
    }
    public class Joint2D : Behaviour { public Rigidbody2D connectedBody { get; set; } }
    public class SpringJoint2D : Joint2D { public float distance { get; set; } }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual bool hit(Ray r, out float d) { d = 0; return false; }
    }
    /// <summary>A box for Physics.Raycast: center and size in the object's space, scaled by it.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool hit(Ray r, out float d)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], dir = r.direction[i], lo = c[i] - Mathf.Abs(s[i]), hi = c[i] + Mathf.Abs(s[i]);
                if (Mathf.Abs(dir) < 1e-6f) { if (o < lo || o > hi) { d = 0; return false; } continue; }
                float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2)); tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            }
            // A ray starting inside the box hits at distance 0 here, while Unity's raycast misses
            // a collider it starts inside; the box also stays aligned to the world axes whatever
            // the object's rotation.
            d = Mathf.Max(tmin, 0);
            return tmax >= tmin && tmax >= 0;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
    public static class Physics
    {
        /// <summary>The nearest active, enabled collider that the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && c.hit(ray, out float d) && d < best) { best = d; hit = new RaycastHit { collider = c }; }
            return hit.collider != null;
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
