// Stand-in for the Unity engine's physics (no simulation: Rigidbody keeps its values, colliders
// are boxes, raycasts are real geometry), Camera, Animator, audio, renderers and art assets.
// Written for this project, headless; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "sprite" : texture.name };
        }
    }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// Reads the size from a PNG or JPEG header; the picture itself is not kept.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                return true;
            }
            for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8; )
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                int len = data[i + 2] << 8 | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3) { height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8]; return true; }
                i += 2 + len;
            }
            return false;
        }
    }
    public class AudioClip : Object { public float length = 1f; }
    public class RuntimeAnimatorController : Object { }
    public class Font : Object { }
    public class Mesh : Object { }
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public Shader shader = new Shader { name = "Standard" };
        public Color color = Color.white;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
    }
    public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }
    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
        public PhysicMaterialCombine frictionCombine;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class MeshFilter : Component { public Mesh mesh; }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Acceleration ? force * (mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f)
                : force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
        }
        public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material, sharedMaterial;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        public Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(LocalCenter), s = Vector3.Scale(transform.lossyScale, LocalSize);
                return new Bounds(c, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        /// Ray against this collider's box, in the box's own space (rotation honoured).
        internal bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 scale = Vector3.Scale(transform.lossyScale, LocalSize) * 0.5f;
            Vector3 o = inv * (ray.origin - transform.TransformPoint(LocalCenter)), d = inv * ray.direction;
            float tmin = 0f, tmax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float e = Math.Abs(scale[i]);
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < -e || o[i] > e) return false; continue; }
                float t1 = (-e - o[i]) / d[i], t2 = (e - o[i]) / d[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            hit = new RaycastHit { collider = this, distance = tmin, point = ray.GetPoint(tmin) };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
    }
    public class MeshCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if (c.enabled && c.Intersect(ray, maxDistance, out h)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance);
            hit = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance); }
    }

    /// A pinhole camera: position, rotation and vertical fieldOfView over the Screen's size.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int depth;
        public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }

        float Focal { get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
            Vector3 d = new Vector3(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f, Focal);
            return new Ray(transform.position, transform.rotation * d);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (orthographic)
            {
                float k = Screen.height * 0.5f / orthographicSize;
                return new Vector3(Screen.width * 0.5f + l.x * k, Screen.height * 0.5f + l.y * k, l.z);
            }
            float f = Focal / (Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z);
            return new Vector3(Screen.width * 0.5f + l.x * f, Screen.height * 0.5f + l.y * f, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 l;
            if (orthographic)
            {
                float k = orthographicSize / (Screen.height * 0.5f);
                l = new Vector3((p.x - Screen.width * 0.5f) * k, (p.y - Screen.height * 0.5f) * k, p.z);
            }
            else
            {
                float f = p.z / Focal;
                l = new Vector3((p.x - Screen.width * 0.5f) * f, (p.y - Screen.height * 0.5f) * f, p.z);
            }
            return transform.position + transform.rotation * l;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) { return m_Name == name || (m_Name != null && m_Name.EndsWith("." + name)); }
        public float normalizedTime;
    }
    /// Records the states and parameters it is given; nothing is animated.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public string State = "";
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) { Parameters[name] = true; State = name; }
        public void ResetTrigger(string name) { Parameters.Remove(name); }
        public void SetBool(string name, bool v) { Parameters[name] = v; }
        public bool GetBool(string name) { object v; return Parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int v) { Parameters[name] = v; }
        public void SetFloat(string name, float v) { Parameters[name] = v; }
        public void Play(string state) { State = state; }
        public void Play(string state, int layer) { State = state; }
        public void Play(string state, int layer, float normalizedTime) { State = state; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_Name = State }; }
    }
    public class Animation : Behaviour
    {
        public bool isPlaying;
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    /// Keeps what it is asked to play; no sound is made.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        bool m_Playing;
        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public struct MainModule { public bool loop; public float duration; }
        public MainModule main;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }
    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    /// 3D text in the world.
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
        public int fontSize;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }
    public enum TextAlignment { Left, Center, Right }
}
