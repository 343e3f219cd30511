using UnityEngine;
using UnityEngine.Video;

namespace ZALVETIX.Common.GameObjects
{
    // Plays and pauses the VideoPlayer on this object.
    public class VideoOptions : MonoBehaviour
    {
        public void PlayVideo()
        {
            var player = GetComponent<VideoPlayer>();
            if (player != null)
            {
                player.Play();
            }
        }

        public void PauseVideo()
        {
            var player = GetComponent<VideoPlayer>();
            if (player != null)
            {
                player.Pause();
            }
        }
    }
}
