/*
 * Contract to attach a world anchor with a given name to a GameObject.
 */
using UnityEngine;

namespace ZALVETIX.Common.Persistence
{
    public interface IPlatformDependentAnchorManager
    {
        void AttachWorldAnchor(GameObject gameObject, string anchorName);
    }
}
