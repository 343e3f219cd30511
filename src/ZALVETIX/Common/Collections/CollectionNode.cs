/*
 * A serializable data record: a name, a 2D offset, a radius and a transform reference.
 */
using UnityEngine;

namespace ZALVETIX.Common.Collections
{
    [System.Serializable]
    public class CollectionNode
    {
        public string Name;
        public Vector2 Offset;
        public float Radius;
        public Transform transform;
    }
}
