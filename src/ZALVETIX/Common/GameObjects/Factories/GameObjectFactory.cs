using UnityEngine;
using Zenject;

namespace ZALVETIX.Common.GameObjects.Factories
{
    // Makes copies of one prefab. The container hands over the prefab given with WithArguments, and
    // instantiating through it injects the [Inject] members of the copy's components.
    public class GameObjectFactory
    {
        private DiContainer Container { get; set; }

        private GameObject Prefab { get; set; }

        [Inject]
        public void InstallPrefab(DiContainer container, GameObject prefab)
        {
            Container = container;
            Prefab = prefab;
        }

        public GameObject Create()
        {
            return Container.InstantiatePrefab(Prefab);
        }
    }
}
