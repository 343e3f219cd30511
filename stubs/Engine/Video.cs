// Stand-in for the Unity engine: VideoPlayer (state only, no video is decoded).
namespace UnityEngine.Video
{
    /// <summary>
    /// VideoPlayer state only; nothing is decoded or played.
    /// </summary>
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

        public string url { get { return m_Url; } set { m_Url = value; isPrepared = false; } }
        public VideoSource source { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPrepared { get; private set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        public Texture texture => null;

        // No audio is played, so the track settings are not kept.
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        public void Prepare()
        {
            // Set at once, only for a non-empty url; Unity prepares asynchronously.
            isPrepared = !string.IsNullOrEmpty(m_Url);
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
