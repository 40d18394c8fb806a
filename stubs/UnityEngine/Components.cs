// Stand-in for Unity's built-in components: physics, rendering, animation, audio and particles hold
// their values only (no simulation); contacts, triggers and animation events come from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange }
    public enum WrapMode { Loop = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float mass = 1f;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else velocity += force * (mode == ForceMode.Force ? Time.fixedDeltaTime / mass : Time.fixedDeltaTime);
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += torque; }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; }
    public class SphereCollider : Collider { }

    public struct ContactPoint { public Vector3 point; public Collider otherCollider; }

    /// <summary>A contact as the host delivers it: the other object and where it touched.</summary>
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct Ray { }
    public struct RaycastHit { public Vector3 point; }

    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
    }

    /// <summary>No simulation: no colliders are simulated, so every ray misses.</summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = new RaycastHit(); return false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }
    /// <summary>Its mesh is this object's own, a new empty one when none was given.</summary>
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }
    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>Cameras draw from the lowest depth up, each into its rect (fractions of the screen).</summary>
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        // A perspective view along the world's z axis from the camera's position: z is the depth.
        float HalfHeight(float depth) { return depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float d = p.z - c.z, h = HalfHeight(d);
            return new Vector3(((p.x - c.x) / (h * Aspect) + 1f) / 2f * Screen.width, ((p.y - c.y) / h + 1f) / 2f * Screen.height, d);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float h = HalfHeight(s.z);
            return new Vector3(c.x + (s.x / Screen.width * 2f - 1f) * h * Aspect, c.y + (s.y / Screen.height * 2f - 1f) * h, c.z + s.z);
        }
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(); }
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
        public void Stop() { }
    }

    [Serializable]
    public class Keyframe
    {
        public float time, value;
        public Keyframe() { }
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        /// <summary>The curve is linear between its keys, so the tangents are not kept.</summary>
        public Keyframe(float time, float value, float inTangent, float outTangent) : this(time, value) { }
    }

    /// <summary>A piecewise-linear curve through its keys.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>No keys are set anywhere: Unity's default gradient, white all along.</summary>
    [Serializable]
    public class Gradient
    {
        public Color Evaluate(float t) { return Color.white; }
    }

    /// <summary>Takes triggers and plays nothing; animation events come from the host.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    /// <summary>No clips are loaded: each clip's state is one second long.</summary>
    public class AnimationState
    {
        public float normalizedTime, length = 1f, speed = 1f, time;
        public WrapMode wrapMode;
        internal float playingUntil;
    }

    /// <summary>Plays nothing: holds the state of each clip it is asked for; a clip plays from its time
    /// to its end (or back to 0 at a negative speed) in game time; animation events come from the host.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] { get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; } }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (Time.time < s.playingUntil) return true; return false; } }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            s.playingUntil = Time.time + (s.speed < 0 ? s.time : s.length - s.time) / Math.Abs(s.speed);
            return true;
        }
        public void Stop(string name) { this[name].playingUntil = 0; }
        public void Sample() { }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public Color startColor = Color.white;
        public void Play() { }
        public void Stop() { }
    }
}
