// Stand-in for Zenject (Extenject): SceneContext (runs its GameObject's installers, then injects the scene in Awake).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            // Installers come from this GameObject's own components. Zenject's SceneContext
            // instead runs the installers listed on it in the inspector.
            var installers = GetComponents<MonoInstallerBase>();
            foreach (var installer in installers)
            {
                installer.container = Container;
                installer.InstallBindings();
            }
            Container.ResolveNonLazy();

            var prefabs = new HashSet<GameObject>(installers.SelectMany(PrefabsOf));
            foreach (var gameObject in PlayerLoop.Objects.ToList())
            {
                if (gameObject == null || IsUnder(gameObject, prefabs))
                    continue;
                foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
                    if (behaviour != null && !DiContainer.WasInjected(behaviour))
                        Container.Inject(behaviour);
            }
        }

        private static IEnumerable<GameObject> PrefabsOf(MonoInstallerBase installer)
        {
            return installer.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject))
                .Select(f => f.GetValue(installer) as GameObject).Where(g => g != null);
        }

        private static bool IsUnder(GameObject gameObject, HashSet<GameObject> roots)
        {
            for (var t = gameObject.transform; t != null; t = t.parent)
                if (roots.Contains(t.gameObject))
                    return true;
            return false;
        }
    }
}
