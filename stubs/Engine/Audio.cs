// Stand-in for the Unity engine: audio (state only, nothing is played), Animation, AssetBundle, ParticleSystem.
namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool spatialize { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;

        /// <summary>
        /// Plays no sound, and isPlaying never returns to false, whereas Unity clears it when a
        /// non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
        }
    }

    public class Animation : Behaviour
    {
    }

    public class AssetBundle : Object
    {
    }

    public class ParticleSystem : Component
    {
        internal bool isStopped { get; private set; }

        public void Stop()
        {
            isStopped = true;
        }
    }
}
