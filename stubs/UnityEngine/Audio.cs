// Stand-in for UnityEngine's audio (engine not available): sources keep their play state; clips are blank, so a source plays
// until it is stopped or disabled; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = clip != null; }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { playing = false; }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }
    }
}
