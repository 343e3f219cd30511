/*
 * Lays out a row of menu items under this object and switches which of them are shown. menuItems
 * holds every added item, minimizedItems the subset for the minimized view, and activeMenuItems
 * the ones currently visible. MaximizeMenu and MinimizeMenu refill the active set and lay out at
 * once; Hide and Remove only change the active set and leave the layout to Update, which redoes it
 * when the active count changes.
 */
using System.Collections.Generic;
using ZALVETIX.Common.GameObjects.Factories;
using UnityEngine;
using Zenject;

namespace ZALVETIX.Common.UI.PortableMenu
{
    public class PortableMenu : MonoBehaviour
    {
        [Inject]
        private PortableMenuItemFactory MenuItemFactory { get; set; }

        private HashSet<PortableMenuItem> menuItems;
        private HashSet<PortableMenuItem> activeMenuItems;
        public Texture2D expandMenuIcon;
        private PortableMenuItem expandMenuItem;
        public PortableMenuItem menuItemPrefab;
        private HashSet<PortableMenuItem> minimizedItems;
        private int previousActiveSize;
        private Vector2 menuItemSize;

        private void Awake()
        {
            menuItems = new HashSet<PortableMenuItem>();
            activeMenuItems = new HashSet<PortableMenuItem>();
            minimizedItems = new HashSet<PortableMenuItem>();
            menuItemSize = new Vector2(0.1f, 0.1f);
        }

        public void MaximizeMenu()
        {
            activeMenuItems.Clear();
            // Copies rather than shares the set, so later Remove or Hide calls do not drop items
            // from menuItems.
            foreach (var menuItem in menuItems) activeMenuItems.Add(menuItem);
            UpdateLayout();
        }

        public void MinimizeMenu()
        {
            activeMenuItems.Clear();
            // Only items also in menuItems can appear, because UpdateLayout walks menuItems and
            // not the active set.
            foreach (var item in minimizedItems) activeMenuItems.Add(item);

            UpdateLayout();
        }

        private void UpdateLayout()
        {
            var itemCount = activeMenuItems.Count;
            var itemCounter = 0;
            // Active items are centred in one row in menuItems enumeration order; others are
            // deactivated.
            foreach (var itemObject in menuItems)
                if (activeMenuItems.Contains(itemObject))
                {
                    itemObject.gameObject.SetActive(true);
                    itemObject.transform.SetParent(transform);
                    itemObject.transform.localScale = Vector3.one;
                    var bg = itemObject.transform.Find("BG");
                    // The item's width is its BG mesh width times BG's own x scale, so every item
                    // needs a child named BG with a MeshFilter.
                    var bgSize = bg.GetComponent<MeshFilter>().mesh.bounds.size.x * bg.transform.localScale.x;
                    // With 3 items 0.2 wide, the first x is -(2 * 0.1) = -0.2, then 0 and 0.2,
                    // centring the row on the menu's origin.
                    var x = -((itemCount - 1) * (bgSize / 2)) + itemCounter * bgSize;
                    var y = 0;
                    var z = 0;

                    itemObject.transform.localPosition = new Vector3(x, y, z);
                    itemCounter += 1;
                }
                else
                {
                    itemObject.gameObject.SetActive(false);
                }
        }

        internal void AddToMinimizedMenu(PortableMenuItem item)
        {
            minimizedItems.Add(item);
        }

        public void Hide()
        {
            // No layout happens here; Update sees the count drop to 0 and deactivates every item
            // on the next frame.
            activeMenuItems.Clear();
        }

        public void Remove(PortableMenuItem item)
        {
            activeMenuItems.Remove(item);
        }

        private void Update()
        {
            // Only a change in count triggers a relayout, so swapping one active item for another
            // without changing the count is not laid out here.
            if (previousActiveSize != activeMenuItems.Count)
            {
                previousActiveSize = activeMenuItems.Count;
                UpdateLayout();
            }
        }

        public void SetMenuItemSize(float x, float y)
        {
            menuItemSize = new Vector2(x, y);
        }

        public void AddMenuItem(PortableMenuItem menuItem)
        {
            var itemTransform = menuItem.transform;
            itemTransform.SetParent(transform);
            itemTransform.localPosition = Vector3.zero;
            itemTransform.localScale = Vector3.one;
            menuItems.Add(menuItem);
            // A newly added item is not in the active set, so this layout deactivates it until a
            // maximize or minimize includes it.
            UpdateLayout();
        }

        /// <summary>
        /// Builds a labelled item through the injected factory but does not add it to the menu;
        /// pass the result to AddMenuItem.
        /// </summary>
        public PortableMenuItem InstantiateMenuItem(Texture2D icon, string text)
        {
            var menuItemObject = MenuItemFactory.Create();
            var menuItem = menuItemObject.GetComponent<PortableMenuItem>();
            menuItem.SetIcon(icon);
            menuItem.SetText(text);
            return menuItem;
        }
    }
}
