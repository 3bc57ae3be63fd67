// Stand-in for the Unity engine: audio, animator, physics stand-ins, cameras, renderers and
// particles. Plain state that the game reads back, with a line of log where something is heard.
// Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }

        // Reads the length from a .wav header; other files are blank placeholders of no length.
        internal static AudioClip FromFile(string file)
        {
            AudioClip clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            byte[] data = File.ReadAllBytes(file);
            if (data.Length >= 44 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')
            {
                int byteRate = BitConverter.ToInt32(data, 28);
                int position = 12;
                while (position + 8 <= data.Length)
                {
                    string chunk = System.Text.Encoding.ASCII.GetString(data, position, 4);
                    int size = BitConverter.ToInt32(data, position + 4);
                    if (chunk == "data") { clip.length = byteRate > 0 ? (float)size / byteRate : 0f; break; }
                    position += 8 + size + (size & 1);
                }
            }
            return clip;
        }
    }

    public enum AudioType { UNKNOWN, WAV, MPEG, OGGVORBIS }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] float playedFor;
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;

        public bool isPlaying { get { return playing && !paused; } }

        public void Play()
        {
            if (!paused) playedFor = 0f;
            paused = false;
            playing = true;
            Debug.Log("[audio] " + name + " plays " + (clip == null ? "nothing" : clip.name));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("[audio] " + name + " plays once " + (oneShot == null ? "nothing" : oneShot.name));
        }

        public void Pause()
        {
            if (!playing) return;
            paused = true;
            Debug.Log("[audio] " + name + " pauses");
        }

        public void Stop()
        {
            if (playing) Debug.Log("[audio] " + name + " stops");
            playing = paused = false;
            playedFor = 0f;
        }

        internal override void EngineUpdate()
        {
            if (!isPlaying) return;
            playedFor += Time.deltaTime;
            if (!loop && (clip == null || playedFor >= clip.length)) playing = false;
        }
    }

    // Reads a file at once: the expert voices come from the local StreamingAssets folder.
    public class WWW : IDisposable
    {
        readonly string url;
        public WWW(string url) { this.url = url; }
        public bool isDone { get { return true; } }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return File.Exists(url) ? AudioClip.FromFile(url) : null;
        }

        // Nothing is held: the file is read when the clip is asked for.
        public void Dispose() { }
    }

    public class Animator : Behaviour
    {
        // The clip events of a trigger, as the start declares them: when, and which function.
        [NonSerialized] readonly Dictionary<string, List<KeyValuePair<float, string>>> clipEvents = new Dictionary<string, List<KeyValuePair<float, string>>>();
        [NonSerialized] readonly List<KeyValuePair<float, string>> pendingEvents = new List<KeyValuePair<float, string>>();
        [NonSerialized] public readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] float clock;

        /// <summary>
        /// No root motion is computed, so this is simply where the object stands. Unity takes the
        /// root position from the animation being evaluated.
        /// </summary>
        public Vector3 rootPosition { get { return transform.position; } }

        /// <summary>Declares that the clip started by a trigger calls a function after some seconds.</summary>
        public void AddClipEvent(string trigger, float time, string functionName)
        {
            if (!clipEvents.ContainsKey(trigger)) clipEvents[trigger] = new List<KeyValuePair<float, string>>();
            clipEvents[trigger].Add(new KeyValuePair<float, string>(time, functionName));
        }

        public void SetTrigger(string trigger)
        {
            triggers.Add(trigger);
            Debug.Log("[animator] " + name + " trigger " + trigger);
            if (clipEvents.TryGetValue(trigger, out var events))
                foreach (var e in events) pendingEvents.Add(new KeyValuePair<float, string>(clock + e.Key, e.Value));
        }

        public void SetBool(string parameter, bool value) { parameters[parameter] = value; }
        public void SetFloat(string parameter, float value) { parameters[parameter] = value; }
        public bool GetBool(string parameter) { return parameters.TryGetValue(parameter, out object v) && (bool)v; }

        internal override void EngineUpdate()
        {
            clock += Time.deltaTime;
            foreach (var e in pendingEvents.ToArray())
                if (e.Key <= clock + 1e-4f)
                {
                    pendingEvents.Remove(e);
                    gameObject.SendMessage(e.Value, null, SendMessageOptions.DontRequireReceiver);
                }
            foreach (Component c in gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled && Engine.FindMethod(mb.GetType(), "OnAnimatorMove", 0) != null)
                    Engine.InvokeMessage(mb, "OnAnimatorMove", null);
        }
    }

    // Physics is not simulated: a collider is an enabled flag on a tagged object, and the host
    // says when two of them meet.
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Only this velocity moves the body: there is no gravity, drag or collision. A Unity
        /// Rigidbody falls under gravity by default.
        /// </summary>
        public Vector3 velocity;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // The physics step after FixedUpdate: the body moves at its velocity.
        internal override void EngineUpdate() { position += velocity * Time.deltaTime; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // The Camera component's own enabled flag is not checked here, whereas Unity's
                // Camera.main returns only an enabled camera.
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        public float fieldOfView = 60f;

        // A plain pinhole projection onto the screen's pixels.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float depth = local.z == 0f ? 1e-4f : local.z;
            return new Vector3(Screen.width / 2f + local.x * focal / depth, Screen.height / 2f + local.y * focal / depth, local.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [NonSerialized] public Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; Debug.Log("[particles] " + name + " play"); }
        public void Stop() { playing = false; Debug.Log("[particles] " + name + " stop"); }
        /// <summary>
        /// There are no particles, so this has nothing to remove; Unity's Clear removes the live
        /// particles.
        /// </summary>
        public void Clear() { }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public TextureFormat format;
        public Texture2D(int width, int height) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.format = format; }
    }

    public class RenderTexture : Texture
    {
        public RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.format = format; }
    }

    public class Sprite : Object { }

    public enum DepthTextureMode { None }
}
