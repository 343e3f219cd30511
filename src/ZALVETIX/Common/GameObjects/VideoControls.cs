using UnityEngine;

namespace ZALVETIX.Common.GameObjects
{
    // The controls of a video object (the VideoControls prefab): the video they drive and the places
    // where their menu may be shown.
    public class VideoControls : MonoBehaviour
    {
        public VideoOptions AttachedVideoOptions;

        public Transform[] potentialMenuPositions;
    }
}
