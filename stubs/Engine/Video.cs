// Stand-in for the Unity engine: VideoPlayer (state only, no video is decoded).
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public enum VideoAudioOutputMode
    {
        AudioSource = 1,
        Direct = 2
    }

    public class VideoPlayer : Behaviour
    {
        private string m_Url;
        private VideoSource m_Source;
        private bool m_IsLooping;
        private bool m_PlayOnAwake = true;
        private bool m_IsPrepared;
        private VideoAudioOutputMode m_AudioOutputMode = VideoAudioOutputMode.Direct;
        private bool[] m_AudioTracks = new bool[1];
        private AudioSource[] m_TargetAudioSources = new AudioSource[1];

        public string url { get { return m_Url; } set { m_Url = value; m_IsPrepared = false; } }
        public VideoSource source { get { return m_Source; } set { m_Source = value; } }
        public bool isLooping { get { return m_IsLooping; } set { m_IsLooping = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool isPrepared => m_IsPrepared;
        public VideoAudioOutputMode audioOutputMode { get { return m_AudioOutputMode; } set { m_AudioOutputMode = value; } }
        public Texture texture => null;

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
            Grow(trackIndex);
            m_AudioTracks[trackIndex] = enabled;
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            Grow(trackIndex);
            m_TargetAudioSources[trackIndex] = source;
        }

        private void Grow(int index)
        {
            if (index < m_AudioTracks.Length) return;
            System.Array.Resize(ref m_AudioTracks, index + 1);
            System.Array.Resize(ref m_TargetAudioSources, index + 1);
        }

        public void Prepare()
        {
            m_IsPrepared = !string.IsNullOrEmpty(m_Url);
        }

        public void Play()
        {
            Prepare();
        }

        public void Pause()
        {
        }
    }
}
