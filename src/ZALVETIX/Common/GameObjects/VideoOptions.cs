using UnityEngine;
using UnityEngine.Video;

namespace ZALVETIX.Common.GameObjects
{
    // Plays and pauses the VideoPlayer on this object (VideoAsset adds both).
    public class VideoOptions : MonoBehaviour
    {
        public void PlayVideo()
        {
            GetComponent<VideoPlayer>().Play();
        }

        public void PauseVideo()
        {
            GetComponent<VideoPlayer>().Pause();
        }
    }
}
