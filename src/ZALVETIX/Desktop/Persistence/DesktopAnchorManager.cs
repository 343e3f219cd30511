/*
 * Implements the platform anchor interface for desktop with an empty method, so attaching a world
 * anchor here does nothing.
 */
using ZALVETIX.Common.Persistence;
using UnityEngine;

namespace ZALVETIX.Desktop.Persistence
{
    public class DesktopAnchorManager : MonoBehaviour, IPlatformDependentAnchorManager
    {
        public void AttachWorldAnchor(GameObject gameObject, string anchorName)
        {

        }
    }
}
