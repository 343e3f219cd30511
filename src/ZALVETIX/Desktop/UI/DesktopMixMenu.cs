using Assets._Project.Scripts.Common.Scripting.API.Physics;
using Assets._Project.Scripts.Common.SceneControllers;
using HoloToolkit.Unity;
using ZALVETIX.Common.Collections;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.Persistence;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Utility;
using ZALVETIX.Common.UI;
using ZALVETIX.Common.UI.Effects;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace ZALVETIX.Desktop.UI
{
    /// <summary>
    /// Curved menu of mixes that follows the viewer and runs the mix that is clicked.
    /// </summary>
    public class DesktopMixMenu : MonoBehaviour, IPlatformDependentMixMenu, IGameObjectClickListener
    {
        private GameObject clickObject;

        // Used Variables
        private List<Mix> Mixes { get; set; } = new List<Mix>();
        private ObjectCollection ObjectCollection { get; set; }
        /// <summary>
        /// Rows are added so that a row holds no more than this many items.
        /// </summary>
        private int maxRowSize { get; set; } = 16;

        //Injections
        private MixMenuItemFactory MixMenuItemFactory { get; set; }
        private GestureManager Gestures { get; set; }
        private SaveLoadManager SaveLoadManager { get; set; }

        [Inject]
        public void InstallDependencies(MixMenuItemFactory mixMenuItemFactory, GestureManager gestures)
        {
            MixMenuItemFactory = mixMenuItemFactory;
            Gestures = gestures;
            Gestures.AddGameObjectClickListener(this);
        }

        private void OnDestroy()
        {
            Gestures.RemoveGameObjectClickListener(this);
        }

        void Start()
        {
            Fenvotec.enableSpatialMesh(false);
            
            // Creates the Collection Object to layout the mixes
            ObjectCollection = this.gameObject.AddComponent<ObjectCollection>();
            ObjectCollection.SurfaceType = SurfaceTypeEnum.Sphere;
            ObjectCollection.CellHeight = 0.325f;
            ObjectCollection.CellWidth = 0.225f;
            // The items lie on a cylinder of this radius and are turned to face its centre.
            ObjectCollection.Radius = 0.6f;
            ObjectCollection.Rows = 1;
            ObjectCollection.SortType = SortTypeEnum.Alphabetical;
            ObjectCollection.OrientType = OrientTypeEnum.FaceOrigin;
            ObjectCollection.SurfaceType = SurfaceTypeEnum.Cylinder;
            ObjectCollection.LayoutType = LayoutTypeEnum.RowThenColumn;
            // Keeps the menu following the viewer, within a sphere of radius 1 around the camera.
            this.gameObject.AddComponent<SphereBasedTagalong>().SphereRadius = 1.0f;

            // Show the Mix Menu as soon as installation is done. The object is active here, so it
            // is hidden first, or ShowMenu would return before placing it.
            HideMenu();
            ShowMenu();
        }

        #region IGameObjectClickListener methods
        private bool OpenDeleteMenu(DesktopMixMenuItem item) { return false; }

        /// <summary>
        /// This method will be called by the gesture manager and will run the mix if a mix menu item is tapped.
        /// </summary>
        /// <param name="hit">the object that was tapped</param>
        /// <returns>true if it was a mix and the mix was run</returns>
        public bool OnGameObjectClicked(HitInfo hit)
        {
            // Clicks that arrive before Start has created the collection are ignored. The listener
            // is registered at injection, before Start runs.
            if (ObjectCollection == null)
            {
                return false;
            }

            // The item component sits on the grandparent of the object that was hit. A hit with no
            // parent or no grandparent cannot belong to an item.
            var hitParent = hit.hitObject.transform.parent != null ? hit.hitObject.transform.parent.parent : null;
            var hitItem = hitParent != null ? hitParent.GetComponent<DesktopMixMenuItem>() : null;
            if (hitItem == null)
            {
                return false;
            }

            // Looks the mix up by mixId among this menu's own items, so items of the same type
            // elsewhere are rejected.
            var item = ObjectCollection.GetComponentsInChildren<IMixMenuItem>().FirstOrDefault(menuItem => menuItem.GetMix().mixId == hitItem.GetMix().mixId) as DesktopMixMenuItem;
            if (item == null)
            {
                return false;
            }

            // If Delete menu is opened then don't run the mix
            if (!this.OpenDeleteMenu(item))
            {
                RunMix(item.GetMix());
            }

            // Any item of this menu claims the click.
            return true;
        }
        public void RunMix(Mix mix)
        {
            DisableMenus();
            ScriptManager.Instance.GameScene(mix);
        }

        private void DisableMenus()
        {
            ObjectCollection.gameObject.SetActive(false);
        }
        public bool OnGameObjectClickDown(HitInfo hit) { return false; }
        public bool OnGameObjectClickHold(HitInfo hit) { return false; }
        public bool OnGameObjectClickUp(HitInfo hit) { return false; }
        public void OnEmptyClick(HitInfo hit) { }
        #endregion
        #region IPlatformDependentMenu methods

        /// <summary>
        /// This method adds a mix to the collection of mixes and creates a game object to contain the mix and provide visuals for the player to interact with
        /// </summary> 
        /// <param name="mix">the mix that should be added</param> 
        public void AddMix(Mix  mix)
        {
            Mixes.Add(mix);

            GameObject mixMenuItem = MixMenuItemFactory.Create();

            IMixMenuItem mixMenuItemScript = mixMenuItem.GetComponent<IMixMenuItem>();
            mixMenuItemScript.SetMix(mix);
            mixMenuItem.transform.parent = ObjectCollection.transform;
            // Rows only ever grow here, and RemoveMix never lowers them. With 16 per row and one
            // row, a count of 17 gives ceil(17/16) = 2 rows.
            if ((float)Mixes.Count / (float)ObjectCollection.Rows > maxRowSize)
            {
                ObjectCollection.Rows = Mathf.CeilToInt((float)Mixes.Count / (float)maxRowSize);
            }
            ObjectCollection.UpdateCollection();
        }

        /// <summary>
        /// This method should remove the mix from the menu.
        /// </summary> 
        public void RemoveMix(Mix mix)
        {
            Mixes.Remove(mix);

            // Compares Mix by reference, so callers must pass the same instance that was given to
            // AddMix.
            GameObject toRemove = ObjectCollection.GetComponentsInChildren<IMixMenuItem>()
                .FirstOrDefault(item => item.GetMix() == mix)?
                .GetTransform().gameObject;
            if (toRemove == null)
            {
                return;
            }

            // Destroy takes effect at the end of the frame, so the card leaves the collection first
            // and UpdateCollection lays out only the others.
            toRemove.transform.parent = null;
            Destroy(toRemove);
            ObjectCollection.UpdateCollection();
        }

        public void RunMix(GameObject mixMenuItem)
        {
            var mixItem = mixMenuItem.GetComponent<IMixMenuItem>();
            // The clicked item's own minimize starts from the callback, and only when that item
            // holds a mix.
            MenuTransitions.MinimizeOthersThenDisappear(this, ObjectCollection, mixMenuItem, () =>
            {
                if (mixItem?.GetMix() != null)
                {
                    StartCoroutine(mixItem.Minimize(() => { }));
                }
            });
        }
        #endregion
        #region IPlatformDependentMixMenu methods
        /// <summary>
        /// Updates the Mix Menu layout after a change
        /// </summary> 
        public void UpdateLayout()
        {
            ObjectCollection.UpdateCollection();
        }

        /// <summary>
        /// Sets the Mix Menu visibilty to true
        /// </summary> 
        public void ShowMenu()
        {
            // The early return stops repeated calls from placing the menu in front of the camera
            // again.
            if (ObjectCollection.gameObject.activeSelf)
            {
                return;
            }

            ObjectCollection.gameObject.SetActive(true);
            UpdateLayout();

            // Places the menu 0.5 ahead of the camera at eye height. It uses only the camera's
            // yaw, so the menu stays upright when the viewer looks up or down.
            ObjectCollection.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 0.5f;
            var menuPosition = ObjectCollection.transform.position;
            ObjectCollection.transform.position = new Vector3(
                menuPosition.x,
                Camera.main.transform.position.y,
                menuPosition.z
            );

            ObjectCollection.transform.localRotation = Quaternion.Euler(0, Camera.main.transform.localRotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// Sets the Mix Menu visibilty to false
        /// </summary> 
        public void HideMenu()
        {
            if (!ObjectCollection.gameObject.activeSelf)
            {
                return;
            }

            ObjectCollection.gameObject.SetActive(false);
        }

        /// <summary>
        /// Deletes all mixes in the menu, without saving.
        /// </summary>
        public void Clear()
        {
            // The items are collected before Mixes is cleared. The collection layout is not
            // updated here.
            var items = GetComponentsInChildren<DesktopMixMenuItem>();
            Mixes.Clear();
            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }
        }

        #endregion




    }
}
