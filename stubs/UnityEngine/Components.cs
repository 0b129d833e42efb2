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
        /// <summary>
        /// The pivot argument is ignored and the sprite keeps no pivot, whereas Unity's Sprite
        /// stores it and returns it from its pivot property.
        /// </summary>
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
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }
    public class Shader : Object { }
    public class Material : Object
    {
        public Shader shader = new Shader { name = "Standard" };
        public Material() { }
    }
    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public float mass = 1f;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes at once and isKinematic is not consulted, whereas Unity applies the
            // force during the next physics step and a kinematic body ignores it.
            velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Acceleration ? force * (mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f)
                : force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        /// Ray against this collider's box, in the box's own space (rotation honoured).
        internal bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 halfSize = Vector3.Scale(transform.lossyScale, LocalSize) * 0.5f;
            Vector3 o = inv * (ray.origin - transform.TransformPoint(LocalCenter)), d = inv * ray.direction;
            // Starting tmin at zero means a ray whose origin lies inside the box hits it at
            // distance 0, whereas Unity's raycasts do not detect a collider that contains the ray
            // origin.
            float tmin = 0f, tmax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float e = Math.Abs(halfSize[i]);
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

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if (c.enabled && c.Intersect(ray, maxDistance, out h)) hits.Add(h);
            }
            // Hits come out nearest first here, whereas Unity's RaycastAll does not guarantee any
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance);
            hit = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
    }

    /// A pinhole camera: position, rotation and vertical fieldOfView over the Screen's size.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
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
    }
    /// Records the states and parameters it is given; nothing is animated.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string State = "";
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        /// <summary>
        /// Setting a trigger also makes its name the current state here, whereas in Unity a trigger
        /// changes the state only through a transition in the controller.
        /// </summary>
        public void SetTrigger(string name) { Parameters[name] = true; State = name; }
        public void SetBool(string name, bool v) { Parameters[name] = v; }
        public void Play(string state) { State = state; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_Name = State }; }
    }

    /// Keeps what it is asked to play; no sound is made.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool m_Playing;
        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
        /// <summary>
        /// isPlaying stays true until Stop or deactivation, whatever the clip, whereas in Unity a
        /// clip that does not loop stops playing when it reaches its end.
        /// </summary>
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }
    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class ParticleSystem : Component { }
    public class Light : Behaviour { }

    public enum TextAnchor { UpperCenter, MiddleLeft, MiddleCenter }
    /// 3D text in the world.
    public class TextMesh : Component
    {
        public string text = "";
    }
}
