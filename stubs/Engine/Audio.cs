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
        private AudioClip m_Clip;
        private bool m_IsPlaying;
        private bool m_Loop;
        private bool m_PlayOnAwake = true;
        private bool m_Spatialize;
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private float m_SpatialBlend;
        private float m_DopplerLevel = 1f;
        private float m_MinDistance = 1f;
        private float m_MaxDistance = 500f;
        private int m_Priority = 128;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool isPlaying => m_IsPlaying;
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool spatialize { get { return m_Spatialize; } set { m_Spatialize = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp(value, 0f, 1f); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp(value, 0f, 1f); } }
        public float dopplerLevel { get { return m_DopplerLevel; } set { m_DopplerLevel = value; } }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
        public int priority { get { return m_Priority; } set { m_Priority = value; } }

        public void Play()
        {
            m_IsPlaying = m_Clip != null;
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
        private bool m_Stopped;

        internal bool isStopped => m_Stopped;

        public void Stop()
        {
            m_Stopped = true;
        }
    }
}
