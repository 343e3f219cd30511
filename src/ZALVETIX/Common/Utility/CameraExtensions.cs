using UnityEngine;

namespace ZALVETIX.Common.Utility
{
    public static class CameraExtensions
    {
        /// <summary>
        /// Returns the horizontal fov in radians given the cameral component. 
        /// <para>Camera.fieldOfView returns the vertical fov in degrees</para>
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public static float GetHorizontalFieldOfViewRadians(this Camera camera)
        {
            // Computes hFov = 2·atan(tan(vFov/2)·aspect). For example, 60° at 16:9 gives tan 30° ≈
            // 0.577, times 1.778 ≈ 1.026, atan ≈ 45.7°, doubled ≈ 1.597 rad.
            return 2 * Mathf.Atan((Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad * 0.5f)) * camera.aspect);
        }

        /// <summary>
        /// Returns if the position passed in is in the current camera's horizontal/vertical fov.
        /// <paramref name="position">The position to test</paramref>
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static bool IsInFOV(this Camera camera, Vector3 position)
        {
            var halfVFOV = camera.fieldOfView * 0.5f;
            var halfHFOV = camera.GetHorizontalFieldOfViewRadians() * Mathf.Rad2Deg * 0.5f;

            var positionRelativeToCam = position - camera.transform.position;

            // The direction is normalized so that its x and y components are sines, which Asin
            // turns back into angles.
            var localPoint = MathUtils.TransformDirectionFromTo(null, camera.transform, positionRelativeToCam).normalized;

            var xAngle = Mathf.Asin(localPoint.x) * Mathf.Rad2Deg;
            var yAngle = Mathf.Asin(localPoint.y) * Mathf.Rad2Deg;

            // The z check rejects points behind the camera, because Asin gives the same angles for
            // front and back.
            var isOnScreen = localPoint.z > 0 && Mathf.Abs(xAngle) < halfHFOV && Mathf.Abs(yAngle) < halfVFOV;

            return isOnScreen;
        }
    }
}
