// Stand-in for UnityEngine's particles (engine not available): settings are kept; nothing is emitted or drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float playbackSpeed { get; set; } = 1f;
        public float startSize { get; set; } = 1f;
        /// <summary>
        /// Play does nothing here; Unity starts emission.
        /// </summary>
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Pause(bool withChildren) { }
    }

    public class ParticleEmitter : Component
    {
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
    }

    public sealed class ParticleAnimator : Component
    {
        public Vector3 force { get; set; }
    }
}
