// Stand-in for the Unity engine (not rebuilt here): no sound is made; clips have a length and sources
// and particle systems play for their length in simulated time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float startTime = float.NegativeInfinity;

        public bool isPlaying => clip is object && Time.time < startTime + clip.length;
        public void Play() => startTime = Time.time;
        public void Stop() => startTime = float.NegativeInfinity;
    }

    /// <summary>
    /// Starts when its object wakes, as with Play On Awake, and is alive for its duration.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        float startTime = float.NegativeInfinity;

        internal override void Wake()
        {
            base.Wake();
            Play();
        }

        public void Play() => startTime = Time.time;
        public bool IsAlive() => Time.time < startTime + duration;
    }
}
