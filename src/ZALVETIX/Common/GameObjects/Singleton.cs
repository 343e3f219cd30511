using UnityEngine;

namespace ZALVETIX.Common.GameObjects
{
    // The same singleton as Core.Utilities.Singleton<T> (one shared Instance per T); the project's
    // classes use both names.
    public class Singleton<T> : Core.Utilities.Singleton<T> where T : MonoBehaviour
    {
    }
}
