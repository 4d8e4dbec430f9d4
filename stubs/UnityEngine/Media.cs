// Stands in for the Unity engine: audio, the animator and the renderer's parts. There is no
// renderer and no sound device: clips are only a length, the host is the speaker, and meshes,
// sprites and shaders are blank placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        double endsAt = double.MinValue;
        double pausedLeft;

        // Plays for the clip's length on the unscaled clock.
        public bool isPlaying { get { return isActiveAndEnabled && Time.unscaledNow < endsAt; } }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            endsAt = Time.unscaledNow + clip.length;
            pausedLeft = 0;
            if (!mute)
                Host.ReportPlayed(clip);
        }

        public void Pause() { pausedLeft = isPlaying ? endsAt - Time.unscaledNow : 0; endsAt = double.MinValue; }

        // Resumes a paused clip where it stopped; does nothing when nothing was paused.
        public void UnPause()
        {
            if (pausedLeft > 0)
                endsAt = Time.unscaledNow + pausedLeft;
            pausedLeft = 0;
        }
        public void Stop() { endsAt = double.MinValue; }
    }

    // Parameters only: there are no clips, the host moves what they would move.
    public class Animator : Behaviour
    {
        static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();
        public float speed = 1f;

        public static int StringToHash(string name)
        {
            int hash;
            if (!hashes.TryGetValue(name, out hash))
            {
                unchecked
                {
                    hash = (int)2166136261;
                    foreach (char ch in name)
                        hash = (hash ^ ch) * 16777619;
                }
                hashes[name] = hash;
            }
            return hash;
        }

        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(int id) { parameters[id] = false; }
        public void SetBool(int id, bool value) { parameters[id] = value; }

        public bool GetBool(int id)
        {
            bool value;
            return parameters.TryGetValue(id, out value) && value;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        // Only the names the host registered are found.
        public static Shader Find(string name) { return Host.HasShader(name) ? new Shader { name = name } : null; }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        /// <summary>
        /// The shader argument is ignored in this stub, unlike Unity, where the new material uses
        /// that shader; here the material only keeps the floats set on it.
        /// </summary>
        public Material(Shader shader) { }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public float GetFloat(int nameID)
        {
            float value;
            return floats.TryGetValue(nameID, out value) ? value : 0f;
        }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(this.vertices); }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public sealed class Sprite : Object { }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Both draw calls do nothing in this stub, unlike Unity, which draws the sphere and line
        /// in the editor's scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
