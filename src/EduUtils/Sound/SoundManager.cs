/*
 * Creates one SoundManager GameObject on demand, which registers clips into named layers and plays
 * them. Each Play adds a new AudioSource component to the manager and wraps it in an AudibleSound
 * kept in a list. Update polls that list every frame, so a sound raises SoundComplete once its
 * source stops playing. StopAll marks sounds as ended first, so stopped sounds raise nothing.
 * Ended sounds keep their AudioSource until CleanUp destroys it and removes them from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Sound
{
    public class SoundClip
    {
        public AudioClip Clip;

        public SoundClip(AudioClip clip)
        {
            Clip = clip;
        }

        public void Play()
        {
            // Goes through getInstance, so playing a clip creates the manager if none exists.
            SoundManager.getInstance().Play(this);
        }
    }

    /// <summary>
    /// The clips added under one layer name ("SFX", "VOICE").
    /// </summary>
    public class SoundLayer
    {
        internal readonly List<SoundClip> sounds = new List<SoundClip>();

        public SoundClip getSoundByName(string clipName)
        {
            // Find returns the first match, so a duplicate clip name gives the clip added first;
            // no match gives null.
            return sounds.Find(s => s.Clip.name == clipName);
        }
    }

    /// <summary>
    /// One playing of a SoundClip; SoundComplete is raised when the clip ends (not when stopped).
    /// </summary>
    public class AudibleSound
    {
        public event UnityAction<AudibleSound> SoundComplete;

        internal readonly SoundClip sound;
        internal readonly AudioSource source;
        internal bool ended;

        internal AudibleSound(SoundClip sound, AudioSource source)
        {
            this.sound = sound;
            this.source = source;
        }

        internal void CheckEnded()
        {
            // The ended flag limits the event to one raise, even though Update calls this every
            // frame.
            if (!ended && !source.isPlaying)
            {
                ended = true;
                SoundComplete?.Invoke(this);
            }
        }
    }

    public class SoundManager : MonoBehaviour
    {
        static SoundManager instance;

        readonly Dictionary<string, SoundLayer> _layers = new Dictionary<string, SoundLayer>();
        readonly List<AudibleSound> _sounds = new List<AudibleSound>();

        public static void reset()
        {
            // Destroy takes effect at the end of the frame, so instance is cleared here to make
            // the next getInstance build a new manager.
            if (instance != null)
                Destroy(instance.gameObject);
            instance = null;
        }

        public static SoundManager getInstance()
        {
            // A destroyed instance (scene reset) counts as null and is made again.
            if (instance == null)
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            return instance;
        }

        public SoundClip addSound(AudioClip clip, string layer)
        {
            SoundLayer soundLayer;
            // A layer is created on first use. Adding the same clip twice puts two separate
            // SoundClips in the layer.
            if (!_layers.TryGetValue(layer, out soundLayer))
                _layers[layer] = soundLayer = new SoundLayer();

            SoundClip sound = new SoundClip(clip);
            soundLayer.sounds.Add(sound);
            return sound;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layer)
        {
            List<SoundClip> sounds = new List<SoundClip>();
            foreach (AudioClip clip in clips)
                sounds.Add(addSound(clip, layer));
            return sounds;
        }

        public SoundLayer getLayerByName(string layerName)
        {
            // The indexer throws KeyNotFoundException for a layer name that never received a clip.
            return _layers[layerName];
        }

        public AudibleSound Play(SoundClip clip)
        {
            // A new source for each call lets the same clip overlap with itself.
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip.Clip;
            source.Play();

            AudibleSound sound = new AudibleSound(clip, source);
            _sounds.Add(sound);
            return sound;
        }

        public bool IsPlaying(SoundClip clip)
        {
            // True if any playing of this exact SoundClip is still audible. Another SoundClip
            // wrapping the same AudioClip does not count.
            return _sounds.Exists(s => s.sound == clip && s.source.isPlaying);
        }

        public void StopAll()
        {
            foreach (AudibleSound sound in _sounds)
            {
                sound.ended = true;
                sound.source.Stop();
            }
        }

        // Drops the sounds that ended (reported by Update) or were stopped.
        public void CleanUp()
        {
            // FindAll returns a new list, so removing from _sounds inside this loop is allowed.
            foreach (AudibleSound sound in _sounds.FindAll(s => s.ended))
            {
                Destroy(sound.source);
                _sounds.Remove(sound);
            }
        }

        void Update()
        {
            // ToArray copies the list, so a SoundComplete handler may call Play or CleanUp without
            // breaking this loop.
            foreach (AudibleSound sound in _sounds.ToArray())
                sound.CheckEnded();
        }
    }
}
