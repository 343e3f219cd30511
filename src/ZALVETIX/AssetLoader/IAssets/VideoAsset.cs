/*
 * Prepares a looping video from a URL on a hidden template object, then clones that template for
 * display. LoadVideo builds a flattened cube whose VideoPlayer sends its audio through its own
 * AudioSource, waits for preparation and deactivates the cube. Instantiate clones the template and
 * attaches a VideoControls object, so it only works after Load has finished.
 */
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.GameObjects.Utility;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.Persistence;
using ZALVETIX.GameObjects.Utility;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace ZALVETIX.AssetLoader.IAssets
{
    public class VideoAsset : MonoBehaviour, IAsset, IDisposable
    {
        public GameObject videoDisplayObject;
        public RawImage image;
        internal string videoUrl;
        internal string streamingVideoUrl;
        internal VideoPlayer videoPlayer;
        private VideoSource videoSource;
        private AudioSource audioSource;
        private bool hasSetVideo;
        private float startY;
        public bool ReadyToPlay { get; private set; }
        public bool IsPlaying { get; private set; } = false;
        public string Name { get; set; }

        public void Dispose()
        {
        }

        public IEnumerator Load(byte[] bytes, Action<IAsset> callback)
        {
            yield break;
        }

        public IEnumerator Load(string path, CacheManager manager, Action<IAsset> callback, string originalUrl = null)
        {
            streamingVideoUrl = path;
            yield return LoadVideo();
            // Unlike the sound asset, the callback always runs once LoadVideo returns. LoadVideo
            // returns only after the player reports it is prepared.
            callback(this);
        }

        public IEnumerator Load(string[] paths, CacheManager manager, Action<IAsset> callback)
        {
            yield break;
        }

        public GameObject Instantiate(string name)
        {
            // Cloning the inactive template copies its VideoPlayer, AudioSource and VideoOptions,
            // so each instance gets its own player.
            GameObject obj = Instantiate(videoDisplayObject);
            obj.name = name;
            obj.SetActive(true);

            obj.GetComponent<VideoOptions>().PlayVideo();
            obj.GetComponent<VideoOptions>().PauseVideo();

            // The controls are parented to the clone, and their own transform is the only menu
            // position, so they follow the video.
            VideoControls instance = Singleton<PrefabUtility>.Instance.VideoControlsFactory.Create().
                GetComponent<VideoControls>();
            instance.AttachedVideoOptions = obj.GetComponent<VideoOptions>();
            instance.potentialMenuPositions = new[]
            {
                instance.transform
            };
            instance.transform.parent = obj.transform;

            return obj;
        }

        private IEnumerator LoadVideo()
        {
            videoDisplayObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
            image = videoDisplayObject.AddComponent<RawImage>();
            Material tempMaterial = MaterialUtility.GetNewColorMaterial();
            videoDisplayObject.GetComponent<Renderer>().material = tempMaterial;

            GameObjectUtility.ScaleToFill(videoDisplayObject, ScaleConstants.DefaultObjectSize);
            // Keeps the fitted x and z scale but flattens y to 0.01, turning the cube into a thin
            // panel.
            videoDisplayObject.transform.localScale = new Vector3(videoDisplayObject.transform.localScale.x, 
                0.01f, videoDisplayObject.transform.localScale.z);

            videoPlayer = videoDisplayObject.AddComponent<VideoPlayer>();
            audioSource = videoDisplayObject.AddComponent<AudioSource>();

            videoPlayer.playOnAwake = false;
            audioSource.playOnAwake = false;

            videoPlayer.source = VideoSource.Url;
            videoPlayer.url = streamingVideoUrl;

            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

            // Track 0 is enabled and bound to the AudioSource before Prepare, so the prepared
            // player already outputs through it.
            videoPlayer.EnableAudioTrack(0, true);
            videoPlayer.SetTargetAudioSource(0, audioSource);

            videoPlayer.Prepare();

            // Preparation is asynchronous and is polled every 5 seconds, so a finished prepare can
            // go unnoticed for up to 5 seconds.
            WaitForSeconds waitTime = new WaitForSeconds(5);
            while (!videoPlayer.isPrepared)
            {
                Debug.Log("Preparing video.");
                yield return waitTime;
            }

            Debug.Log("Done preparing video.");

            image.texture = videoPlayer.texture;

            // Doppler is off and spatialBlend 1 makes the audio fully 3D; video and audio both
            // loop.
            audioSource.dopplerLevel = 0.0f;
            audioSource.spatialize = true;
            audioSource.spatialBlend = 1.0f;
            audioSource.volume = 0.5f;

            videoPlayer.isLooping = true;
            audioSource.loop = true;

            ReadyToPlay = true;
            videoDisplayObject.AddComponent<VideoOptions>();
            // VideoOptions is added before deactivation so that clones carry it, and the template
            // itself stays hidden.
            videoDisplayObject.SetActive(false);
        }
    }
}
