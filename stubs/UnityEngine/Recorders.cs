// Stand-in for Unity's renderers, animation, particles, audio, camera and gizmos (UnityEngine): plain
// components that keep what the scripts set. A played clip prints "sound NAME", a stopped one "sound stopped NAME".
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        /// <summary>The colours set, by property name.</summary>
        [System.NonSerialized] public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Vector2 mainTextureOffset;

        public void SetColor(string property, Color color) { colors[property] = color; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();

        /// <summary>
        /// This returns the shared material itself, while Unity's material getter gives a copy for
        /// this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] materials { get { return new[] { sharedMaterial }; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        /// <summary>Every trigger set, by name, in order.</summary>
        [System.NonSerialized] public readonly List<string> triggers = new List<string>();
        [System.NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char ch in name) hash = hash * 31 + ch;
            names[hash] = name;
            return hash;
        }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetTrigger(int id) { triggers.Add(names[id]); }
        public void SetBool(int id, bool value) { parameters[names[id]] = value; }
        public void SetFloat(int id, float value) { parameters[names[id]] = value; }
    }

    public class AnimationClip : Object
    {
        public float length = 0.5f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip = new AnimationClip();

        public bool Play() { return true; }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration;
        }

        public MainModule main = new MainModule { duration = 1 };
        public Color startColor = Color.white;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// This stub emits nothing.
        /// </summary>
        public void Emit(int count) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1, volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Print("sound " + (clip == null ? "none" : clip.name));
        }

        public void Stop()
        {
            if (isPlaying) Engine.Print("sound stopped " + (clip == null ? "none" : clip.name));
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot) { Engine.Print("sound " + (oneShot == null ? "none" : oneShot.name)); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values in this stub; Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
