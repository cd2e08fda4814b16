// Stand-in for the Unity engine: camera, physics, renderers, materials, animator, audio and 2D body, without drawing or playing anything.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A plain perspective camera from the object's position, rotation and vertical field of view.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get { return Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return Screen.width / (float)Screen.height; } }
        Vector3 ViewDirection(Vector3 screen)
        {
            return new Vector3((2 * screen.x / Screen.width - 1) * TanHalf * Aspect, (2 * screen.y / Screen.height - 1) * TanHalf, 1);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * (ViewDirection(position) * position.z); }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1) / 2, (local.y / (local.z * TanHalf) + 1) / 2, local.z);
        }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.rotation * ViewDirection(position)); }
        internal override string Describe() { return "Camera at " + transform.position + ", field of view " + fieldOfView.ToString("0.##"); }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public static class Physics
    {
        // Against the enabled sphere colliders of active objects; the nearest hit counts.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            Vector3 d = direction.normalized;
            foreach (var s in Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<SphereCollider>()).Where(s => s.enabled).ToList())
            {
                Vector3 oc = origin - (s.transform.position + s.center);
                float b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - s.radius * s.radius, disc = b * b - c;
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0) t = -b + (float)Math.Sqrt(disc);
                if (t < 0 || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
                hit = true;
                hitInfo = new RaycastHit { collider = s, distance = t };
            }
            return hit;
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        Material() { }
        public Material(Shader shader) { name = shader.name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        public Material material
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        // A copy of the array, holding the same materials.
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
        internal override void Cloned() { mats = (Material[])mats.Clone(); }
        internal override string Describe()
        {
            return (enabled ? "" : "hidden ") + string.Join(", ", mats.Select(m => m == null ? "no material" : m.name + " " + m.color));
        }
    }
    public class MeshRenderer : Renderer { }

    // Keeps what was set; there is no state machine, so the trigger set last is the one standing.
    public class Animator : Behaviour
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();
        string trigger;
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetTrigger(string name) { trigger = name; }
        public bool GetBool(string name) { return trigger == name; }
        internal override void Cloned() { ints = new Dictionary<string, int>(ints); }
        internal override string Describe()
        {
            var parts = ints.Select(p => p.Key + "=" + p.Value).ToList();
            if (trigger != null) parts.Add("trigger " + trigger);
            return parts.Count == 0 ? null : "Animator " + string.Join(", ", parts);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }
        // A blank clip of the given length.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    // Plays in real time: a clip that is not looping stops at its end.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float startedAt;
        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); } }
        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        internal override string Describe() { return isPlaying ? "playing " + clip.name + (loop ? " (loop)" : "") + " volume " + volume.ToString("0.##") : null; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal override string Describe() { return "velocity " + velocity; }
    }
}
