using UnityEngine;

namespace ZALVETIX.Common.UI
{
    // The scene's menu component: bound once by the DependencyInstaller and injected into the
    // ScriptManager; the menus themselves are the platform's IPlatformDependentMixMenu and in-script menus.
    public class MenuManager : MonoBehaviour
    {
    }
}
