/*
 * Singleton that stores the VideoControlsFactory passed in by Zenject method injection in a public
 * field that other code can read.
 */
using Zenject;
using ZALVETIX.Common.GameObjects.Factories;

namespace ZALVETIX.Common.GameObjects.Utility
{
    public class PrefabUtility : Singleton<PrefabUtility>
    {
        public VideoControlsFactory VideoControlsFactory;

        [Inject]
        public void InstallDependencies(VideoControlsFactory videoControlsFactory)
        {
            VideoControlsFactory = videoControlsFactory;
        }
    }
}
