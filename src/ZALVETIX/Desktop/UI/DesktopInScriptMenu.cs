/*
 * Builds an in-script menu as a grid of clickable items under a child named "Objects", laid out by
 * an ObjectCollection three columns wide. Dependency injection supplies the two item factories and
 * registers the menu as a click listener, which OnDestroy removes again. Awake configures the
 * collection, so items can be added only after it runs. Each add call creates an item, parents it
 * under the collection and recomputes the layout. The layout pads the last row with blank items
 * and sizes the bars and background to the row count. Clicks on an item's root object run that
 * item's callback.
 */
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using ZALVETIX.Common.Collections;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.UI.InScriptMenu;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Zenject;

namespace ZALVETIX.Desktop.UI
{
    public class DesktopInScriptMenu : MonoBehaviour, IInScriptMenu, IGameObjectClickListener
    {
        #region Prefabs
        public GameObject TopBar;
        public GameObject BottomBar;
        public GameObject Background;
        #endregion

        #region Dependencies
        private InScriptImageMenuItemFactory ImageMenuFactory { get; set; }
        private InScriptTextMenuItemFactory TextMenuFactory { get; set; }
        private ObjectCollection ObjectCollection { get; set; }
        private string Title { get; set; }
        /// <summary>
        /// Items that carry a callback; only these count toward the row total and answer clicks.
        /// </summary>
        private List<GameObject> MenuItems { get; set; } = new List<GameObject>();
        /// <summary>
        /// Filler items that pad the last row; UpdateLayout destroys and recreates them on every
        /// call.
        /// </summary>
        private List<GameObject> BlankMenuItems { get; set; } = new List<GameObject>();
        /// <summary>
        /// Kept as a float so MenuItems.Count / Columns in UpdateLayout divides without integer
        /// truncation.
        /// </summary>
        private float Columns { get; set; } = 3;
        private GestureManager Gestures { get; set; }

        [Inject]
        public void InstallDependencies(
            InScriptImageMenuItemFactory imageMenuFactory,
            InScriptTextMenuItemFactory textMenuFactory,
            GestureManager gestures
        )
        {
            ImageMenuFactory = imageMenuFactory;
            TextMenuFactory = textMenuFactory;
            Gestures = gestures;
            // Registered at injection time so clicks reach this menu; OnDestroy unregisters it.
            gestures.AddGameObjectClickListener(this);
        }
        #endregion

        #region MonoBehaviour methods
        private void OnDestroy()
        {
            Gestures.RemoveGameObjectClickListener(this);
        }

        private void Awake()
        {
            // Needs a child named Objects: Find returns null otherwise, and reading gameObject
            // from it throws.
            ObjectCollection = transform.Find("Objects").gameObject.AddComponent<ObjectCollection>();
            ObjectCollection.LayoutType = LayoutTypeEnum.RowThenColumn;
            ObjectCollection.SurfaceType = SurfaceTypeEnum.Plane;
            ObjectCollection.CellHeight = 0.3F;
            ObjectCollection.CellWidth = 0.3f;
            // One row to start; UpdateLayout overwrites this from the item count.
            ObjectCollection.Rows = 1;
            ObjectCollection.SortType = SortTypeEnum.Alphabetical;
        }
        #endregion

        #region Public methods
        public void AddImageMenuItem(Texture2D image, Action callback)
        {
            var item = ImageMenuFactory.Create();
            var functionality = item.GetComponent<IInScriptMenuItem>();
            functionality.SetImage(image);
            functionality.SetCallback(callback);
            MenuItems.Add(item);
            item.transform.parent = ObjectCollection.transform;
            UpdateLayout();
        }

        public void AddTextMenuItem(string text, Action callback)
        {
            var item = TextMenuFactory.Create();
            var functionality = item.GetComponent<IInScriptMenuItem>();
            functionality.SetText(text);
            functionality.SetCallback(callback);
            MenuItems.Add(item);
            item.transform.parent = ObjectCollection.transform;
            UpdateLayout();
        }

        public void AddBlankMenuItem()
        {
            // Text item with no text or callback; it is kept out of MenuItems, so clicks on it are
            // ignored, and it does no relayout because UpdateLayout calls this itself.
            var item = TextMenuFactory.Create();
            BlankMenuItems.Add(item);
            item.transform.parent = ObjectCollection.transform;
        }

        public void SetTitle(string title)
        {
            Title = title;
            // Sets the first TextMeshPro found on this object or its children.
            GetComponentInChildren<TextMeshPro>().text = title;
        }
        #endregion

        public void UpdateLayout()
        {
            // DestroyImmediate removes old blanks at once, so UpdateCollection below does not lay
            // them out again.
            while (BlankMenuItems.Count > 0)
            {
                var toDestroy = BlankMenuItems[0];
                BlankMenuItems.RemoveAt(0);
                UnityEngine.Object.DestroyImmediate(toDestroy);
            }
            // Example: 4 items / 3 columns = 1.33, ceiling 2 rows; with no items the ceiling is 0,
            // and Max keeps at least one row.
            var rows = Math.Max((int)Mathf.Ceil(MenuItems.Count / Columns), 1);
            // Example: 2 rows * 3 - 4 items = 2 blanks; an empty menu gets 3 blanks, one full row
            // of filler.
            var leftoverSpaces = rows * Columns - MenuItems.Count;
            for (var i = 0; i < leftoverSpaces; i++)
            {
                AddBlankMenuItem();
            }
            ObjectCollection.Rows = rows;
            ObjectCollection.UpdateCollection();

            // Each row moves the bars 0.15 outward from the centre; e.g. 2 rows put the top bar at
            // 0.3 and the bottom bar at -0.35.
            TopBar.transform.localPosition = new Vector3(0, rows * 0.15f, 0);
            BottomBar.transform.localPosition = new Vector3(0, -0.05f + -rows * 0.15f, 0);
            var originalScale = Background.transform.localScale;
            // Height is 0.3 per row plus a 0.05 margin (2 rows give 0.65); x and z keep their
            // prefab values.
            Background.transform.localScale = new Vector3(
                originalScale.x, 0.05f + 0.3f * rows, originalScale.z
            );
        }

        #region IGameObjectClickListener methods
        public bool OnGameObjectClicked(HitInfo hit)
        {
            // Matches only when the hit object is the item's root itself, so hits on an item's
            // child objects do not match.
            var item = MenuItems.FirstOrDefault(m => hit.hitObject == m && m.GetComponent<DesktopInScriptMenuItem>() != null);
            if (item != null)
            {
                item.GetComponent<DesktopInScriptMenuItem>().Callback();
                // True only when an item's callback ran; any other hit returns false below.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only completed clicks are handled; the other gesture phases do nothing and return false.
        /// </summary>
        public bool OnGameObjectClickDown(HitInfo hit) { return false; }
        public bool OnGameObjectClickHold(HitInfo hit) { return false; }
        public bool OnGameObjectClickUp(HitInfo hit) { return false; }
        public void OnEmptyClick(HitInfo hit) { }
        #endregion
    }
}
