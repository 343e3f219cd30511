using UnityEngine;

namespace ZALVETIX.Common.GameObjects
{
	// This class resets the transform's localScale each frame, to 1 or, when parentToIgnore
	// is set, to the scale on awake divided by that parent's localScale.
	public class FixedScale : MonoBehaviour
    {
        public Transform parentToIgnore;
        Vector3 scaleOnAwake;

        void Awake()
        {
            scaleOnAwake = transform.localScale;

            if (transform.root != null)
            {
                scaleOnAwake = Vector3.Scale(scaleOnAwake, transform.root.localScale);
            }
        }

        protected void FixScale()
		{
            if (parentToIgnore == null)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                // Dividing by the parent's scale cancels it. Example: scaleOnAwake 1 and parent
                // scale 2 give local 0.5. A zero parent axis gives infinity.
                float offsetX = scaleOnAwake.x / parentToIgnore.transform.localScale.x;
                float offsetY = scaleOnAwake.y / parentToIgnore.transform.localScale.y;
                float offsetZ = scaleOnAwake.z / parentToIgnore.transform.localScale.z;
                transform.localScale = new Vector3(offsetX, offsetY, offsetZ);
            }
        }
        /// <summary>
        /// Runs every frame, so scale changes made elsewhere are undone each frame.
        /// </summary>
        protected virtual void Update()
        {
            FixScale();
        }
    }
}
