using ZALVETIX.Common.Input;
using UnityEngine;
using UnityEngine.XR.WSA.Input;

namespace ZALVETIX.Hololens.Input
{
    /// <summary>
    /// Empty class in the HoloLens input namespace.
    /// </summary>
    class ZALVETIXHololensInputNamespace
    {
    }
}
