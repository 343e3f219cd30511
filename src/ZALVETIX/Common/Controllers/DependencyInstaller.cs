/*
 * Registers the scene's services with the Zenject container when Zenject calls InstallBindings. It
 * first makes sure a main camera exists. It then binds desktop implementations of the platform
 * interfaces and several shared managers, each as one instance created on its own new GameObject.
 * Prefab references set in the inspector are then passed to the factory bindings in
 * BindPrefabFactories. If either binding stage fails, the error is logged and rethrown, so
 * installation does not go on with a half-built container.
 */
using Assets._Project.Scripts.Common.PlaneDetection;
using Assets._Project.Scripts.Common.Scripting.PlatformFeatures;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.Persistence;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.Loader;
using ZALVETIX.Common.UI;
using UnityEngine;
using Zenject;
using CacheManager = ZALVETIX.Common.Persistence.CacheManager;

namespace ZALVETIX.Common.Controllers
{
    public class DependencyInstaller : MonoInstaller
    {
        // Prefab References
        public GameObject TransformBoxPrefab;
        public GameObject DesktopMixMenuItemPrefab;
        public GameObject DesktopScriptPagePrefab;

        public GameObject PortableMenuPrefab;
        public GameObject PortableMenuItemPrefab;

        public GameObject VideoControlsPrefab;
        public GameObject InGameConsolePrefab;

        public GameObject DesktopInScriptMenuPrefab;
        public GameObject DesktopInScriptTextMenuItemPrefab;
        public GameObject DesktopInScriptImageMenuItemPrefab;

        //Prefabs
        public GameObject DesktopCamera;
        public GameObject MRCamera;

        public GameObject HololensCamera;
        public GameObject iOSCamera;        
        public GameObject ARCoreDevicePrefab;
        public GameObject SpatialMappingManager;
        public GameObject SpatialUnderstandingPrefab;
        public GameObject InputManagerPrefab;


        public GameObject iOSMenuCanvasPrefab;
        public GameObject iOSScriptMenuItemPrefab;

        public GameObject PlaneGeneratorPrefab;
        public GameObject PointCloudParticlesPrefab;

        /// <summary>
        /// Zenject calls this while building the scene context. The camera check and all bindings
        /// finish before the factories are bound.
        /// </summary>
        public override void InstallBindings()
        {
            try
            {
            // Camera.main returns an enabled camera tagged MainCamera. If none exists, the desktop
            // camera prefab is spawned and tagged so that later Camera.main lookups find it.
            if (Camera.main == null)
            {
                Instantiate(DesktopCamera).tag = "MainCamera";
            }
            // NonLazy makes the container build this singleton when the container is created, not
            // on first injection.
            Container.Bind<Features>().To<Features>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            // Platform Dependent Binds
            var existingPlaneManager = FindObjectOfType<PlatformDependentPlaneDetector>();
            // The detector interface is bound only when a PlatformDependentPlaneDetector is
            // already in the scene. Otherwise this installer makes no binding for it.
            if (existingPlaneManager != null)
            {
                Container.Bind<IPlatformDependentPlaneDetector>().To<PlatformDependentPlaneDetector>().FromInstance(existingPlaneManager);
            }            

            // These interface bindings always use the desktop types. No platform check is made
            // here.
            Container.Bind<IProjectLoader>().To<ApiKeyProjectLoader>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<IPlatformDependentInput>().To<Desktop.Input.DesktopInput>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<IPlatformDependentAnchorManager>().To<Desktop.Persistence.DesktopAnchorManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<IPlatformDependentMixMenu>().To<Desktop.UI.DesktopMixMenu>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            // These managers are bound to their own concrete type, so consumers inject the class
            // itself rather than an interface.
            Container.Bind<GestureManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<Anchor>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<LoadedAssets>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<MenuManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<CacheManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            }
            catch (System.Exception e)
            {
                Debug.Log("[Dependency Installer] Installation of Bindings Failed: " + e);
                // A bare throw rethrows the original exception with its stack trace intact, after
                // the message is logged.
                throw;
            }

            // This call comes after the try block, so the factories are bound only if every
            // earlier binding succeeded.
            BindPrefabFactories();
        }

        public void BindPrefabFactories()
        {
            try
            {
            // WithArguments passes the inspector prefab to the factory's constructor. Without
            // NonLazy, each factory is built only when something first injects it.
            Container.Bind<InGameConsoleFactory>().AsSingle().WithArguments(InGameConsolePrefab);

            Container.Bind<TransformBoxFactory>().AsSingle().WithArguments(TransformBoxPrefab);

            Container.Bind<PortableMenuFactory>().AsSingle().WithArguments(PortableMenuPrefab);
            Container.Bind<PortableMenuItemFactory>().AsSingle().WithArguments(PortableMenuItemPrefab);

            Container.Bind<MixMenuItemFactory>().AsSingle().WithArguments(DesktopMixMenuItemPrefab);
            Container.Bind<MixPageFactory>().AsSingle().WithArguments(DesktopScriptPagePrefab);
            
            Container.Bind<InScriptMenuFactory>().AsSingle().WithArguments(DesktopInScriptMenuPrefab);
            Container.Bind<InScriptImageMenuItemFactory>().AsSingle().WithArguments(DesktopInScriptImageMenuItemPrefab);
            Container.Bind<InScriptTextMenuItemFactory>().AsSingle().WithArguments(DesktopInScriptTextMenuItemPrefab);

            Container.Bind<VideoControlsFactory>().AsSingle().WithArguments(VideoControlsPrefab);
            }
            catch (System.Exception e)
            {
                Debug.Log("[Dependency Installer] Binding of Prefab Factories Failed: " + e);
                throw;
            }
        }
    }
}
