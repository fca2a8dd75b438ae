// Stand-in for the engine's renderers, lights, audio, particles, animation and render settings: they hold the state the scripts set and read, and draw or sound nothing.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public Material material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Light : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
        public bool loop = true;
        [SerializeField] bool m_Playing = true;

        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }

        /// <summary>Nothing is simulated: a looping system that plays lives on, any other is spent.</summary>
        public bool IsAlive() { return m_Playing && loop; }
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
        public static Color fogColor = Color.grey;
    }
}
