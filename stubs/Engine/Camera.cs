// Stand-in for the Unity engine: Camera (perspective projection), Screen, Canvas, GeometryUtility.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        // What the screen shows (width * height, bottom row first) for ReadPixels; null reads black.
        internal static Color32[] m_Pixels;

        /// <summary>
        /// Fixed at 1280 by 720 here, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;

        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }

        public float aspect => (float)PixelWidth / Math.Max(PixelHeight, 1);

        internal int PixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        internal int PixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in PlayerLoop.Objects)
                {
                    if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// Draws nothing; Unity renders the camera's view into its target texture or onto the
        /// screen.
        /// </summary>
        public void Render()
        {
        }

        private float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var nx = 2f * pos.x / PixelWidth - 1f;
            var ny = 2f * pos.y / PixelHeight - 1f;
            var local = new Vector3(nx * TanHalfFov * aspect, ny * TanHalfFov, 1f);
            var t = transform;
            var dir = t.TransformDirection(local);
            var origin = t.position + dir * nearClipPlane;
            return new Ray(origin, dir.normalized);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var local = t.InverseTransformDirection(position - t.position);
            var z = local.z;
            if (Math.Abs(z) < 1e-12f) z = 1e-12f;
            var nx = local.x / (z * TanHalfFov * aspect);
            var ny = local.y / (z * TanHalfFov);
            return new Vector3((nx + 1f) * 0.5f * PixelWidth, (ny + 1f) * 0.5f * PixelHeight, local.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var t = camera.transform;
            var pos = t.position;
            var fwd = t.TransformDirection(Vector3.forward);
            var up = t.TransformDirection(Vector3.up);
            var right = t.TransformDirection(Vector3.right);
            var ty = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            var tx = ty * camera.aspect;
            var left = Vector3.Cross(up, fwd - right * tx).normalized;
            var rightN = Vector3.Cross(fwd + right * tx, up).normalized;
            var bottom = Vector3.Cross(fwd - up * ty, right).normalized;
            var top = Vector3.Cross(right, fwd + up * ty).normalized;
            return new[]
            {
                new Plane(left, pos),
                new Plane(rightN, pos),
                new Plane(bottom, pos),
                new Plane(top, pos),
                new Plane(fwd, pos + fwd * camera.nearClipPlane),
                new Plane(-fwd, pos + fwd * camera.farClipPlane)
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            var c = bounds.center;
            var e = bounds.size * 0.5f;
            foreach (var p in planes)
            {
                var n = p.normal;
                var r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (Vector3.Dot(n, c) + p.distance + r < 0f) return false;
            }
            return true;
        }
    }
}
