// Stand-in for the Unity engine's built-in components and assets. No renderer, physics or audio output:
// they hold their values and do nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { public Texture2D texture { get; set; } public Rect rect { get; set; } }
    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; height = h; }
        public void ReadPixels(Rect source, int x, int y) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public class RenderTexture : Texture { public static RenderTexture active { get; set; } }
    public class Material : Object { public Color color { get; set; } = Color.white; }
    public class Font : Object { public Font() { } public Font(string name) { this.name = name; } }
    public class AudioClip : Object { public float length { get; set; } }
    public class Mesh : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } public int positionCount { get; set; } }
    public class TrailRenderer : Renderer { public void Clear() { } }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    /// <summary>An orthographic camera: it maps screen points to the world and back; it draws nothing.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 6.4f;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public static Camera main
        {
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
        public Ray ScreenPointToRay(Vector3 p) { var w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, transform.position.z), Vector3.forward); }
        public void Render() { }
    }

    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>Playing lasts as long as the clip says (zero for missing art), or until stopped when looping.</summary>
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime < playEnd); } }
        bool playing; float playEnd;
        /// <summary>Clips played so far, for the start and tests to read.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();
        public void Play() { playing = true; playEnd = Time.unscaledTime + (clip != null ? clip.length : 0); Played.Add(clip); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip c) { Played.Add(c); }
        public void PlayOneShot(AudioClip c, float v) { Played.Add(c); }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;
        /// <summary>The last state asked for, and the parameters set.</summary>
        public string State;
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public void Play(string state) { State = state; }
        public void Play(string state, int layer) { State = state; }
        public void Play(string state, int layer, float t) { State = state; }
        public void SetTrigger(string n) { Parameters[n] = true; }
        public void ResetTrigger(string n) { Parameters.Remove(n); }
        public void SetBool(string n, bool v) { Parameters[n] = v; }
        public bool GetBool(string n) { return Parameters.TryGetValue(n, out var v) && (bool)v; }
        public void SetInteger(string n, int v) { Parameters[n] = v; }
        public void SetFloat(string n, float v) { Parameters[n] = v; }
        public void Rebind() { }
    }
    public class Animation : Behaviour
    {
        public string Playing;
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string n) { Playing = n; return true; }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(); } }
        internal MinMaxCurve rateValue = new MinMaxCurve(10);
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Clear() { }
        public void Emit(int n) { }
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get; set; }
            [Obsolete] public MinMaxCurve rate { get { return ps.rateValue; } set { ps.rateValue = value; } }
            public MinMaxCurve rateOverTime { get { return ps.rateValue; } set { ps.rateValue = value; } }
        }
        public struct MainModule { public float duration { get; set; } public bool loop { get; set; } }
        public struct MinMaxCurve
        {
            public float constantMin, constantMax, constant;
            public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
            public static implicit operator MinMaxCurve(float c) { return new MinMaxCurve(c); }
        }
    }

    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public Vector2 linearVelocity { get { return velocity; } set { velocity = value; } }
        public float angularVelocity { get; set; }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get; set; }
        public bool simulated { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool freezeRotation { get; set; }
        /// <summary>The last force asked for; there is no physics to apply it.</summary>
        public Vector2 LastForce;
        public void AddForce(Vector2 f) { LastForce = f; }
        public void AddForce(Vector2 f, ForceMode2D mode) { LastForce = f; if (mode == ForceMode2D.Impulse) velocity += f / mass; }
        public void AddTorque(float t) { }
        public void MovePosition(Vector2 p) { position = p; }
        public void Sleep() { }
        public void WakeUp() { }
    }
    public class Rigidbody : Component { public Vector3 velocity { get; set; } public bool isKinematic { get; set; } public bool useGravity { get; set; } }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class PolygonCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Vector2 relativeVelocity { get; set; }
    }
    public class Joint2D : Behaviour { public Rigidbody2D connectedBody { get; set; } }
    public class SpringJoint2D : Joint2D { public float distance { get; set; } public float frequency { get; set; } public float dampingRatio { get; set; } }
    public class HingeJoint2D : Joint2D { }
    public class DistanceJoint2D : Joint2D { public float distance { get; set; } }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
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
            d = Mathf.Max(tmin, 0);
            return tmax >= tmin && tmax >= 0;
        }
    }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }
    public static class Physics
    {
        /// <summary>The nearest active, enabled collider that the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && c.hit(ray, out float d) && d < best) { best = d; hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) }; }
            return hit.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit) && hit.distance <= maxDistance; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public static void ForceUpdateCanvases() { }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }
}
