/*
 * Publishes this object's world-to-local and local-to-world matrices as global shader matrices on
 * every frame, so any shader can read them.
 */
using UnityEngine;

namespace HoloToolkit.Unity
{
    public class CalibrationSpace : MonoBehaviour
    {
        void Update()
        {
            Shader.SetGlobalMatrix("CalibrationSpaceWorldToLocal", transform.worldToLocalMatrix);
            Shader.SetGlobalMatrix("CalibrationSpaceLocalToWorld", transform.localToWorldMatrix);
        }
    }
}
