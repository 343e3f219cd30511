/*
 * Contract for a page that holds and runs a Mix, links to an IPlatformDependentMixMenu, and plays
 * a display transition coroutine from a start scale.
 */
using System.Collections;
using Assets._Project.Scripts.Common.SceneControllers;
using UnityEngine;

namespace ZALVETIX.Common.UI
{
    public interface IMixPage
    {
        void RunMix();

        void SetMix(Mix mix);
        
        MonoBehaviour GetMonoBehaviour();

        IEnumerator PerformDisplayTransition(Vector3 startScale);

        void SetBaseMixMenu(IPlatformDependentMixMenu menu);
    }
}
