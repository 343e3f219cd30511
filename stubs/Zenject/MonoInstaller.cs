// Stand-in for Zenject (Extenject): MonoInstallerBase / MonoInstaller (installers placed next to a SceneContext).
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstallerBase : MonoBehaviour
    {
        internal DiContainer container;

        protected DiContainer Container
        {
            get { return container; }
        }

        public virtual void InstallBindings()
        {
        }
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }
}
