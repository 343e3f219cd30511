using UnityEngine;
using Zenject;
using UnityEngine.SceneManagement;

namespace ZALVETIX.Common.Controllers
{
    /// <summary>
    /// This installs no bindings, so adding it to a context changes nothing.
    /// </summary>
    public class ZenjectSceneLoader : MonoInstaller
    {
    }
}
