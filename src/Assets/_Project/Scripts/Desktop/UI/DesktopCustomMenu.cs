/*
 * Runs a desktop menu whose entries scripts add, change and remove by key, drawn onto a fixed pool
 * of buttons spread over several panels. menuItems is the stored model: the key-based setters
 * change both the stored item and any visible button for that key, while adding, removing and
 * refreshing clear every slot and redraw from the stored list. A button counts as free while
 * inactive, its GameObject name holds its item's key, and icons arrive later through the
 * ScriptManager asset loader. UpdateItems draws at most eight items, as a page starting at skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._Project.Scripts.Common.Scripting.API;
using Assets._Project.Scripts.Common.UI.InScriptMenu;
using Jint.Native;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Scripting;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZALVETIXColor = ZALVETIX.Common.Scripting.API.Objects.Color;
using HitInfo = Assets._Project.Scripts.Common.Scripting.API.Physics.HitInfo;

namespace Assets._Project.Scripts.Desktop.UI
{
    public class DesktopCustomMenu : MonoBehaviour, ICustomMenu, IGameObjectClickListener
    {
        /// <summary>
        /// Root of the whole menu; Show, Hide and IsVisible act only on it, leaving panel and slot
        /// states as they are.
        /// </summary>
        public GameObject CustomMenu;
        /// <summary>
        /// Panels holding the button slots, searched in array order, so items fill the first panel
        /// with a free slot before later ones.
        /// </summary>
        public RectTransform[] CustomizablePanels;

        private Button lastCreatedButton;
        private bool MenuOpen;
        /// <summary>
        /// Index of the first stored item drawn when more than eight items exist; UpdateItems
        /// clamps it.
        /// </summary>
        private int skip;

        private void Start()
        {
            // Panels start hidden; one is shown only once AddMenuItem places an item in one of its
            // slots.
            foreach (var panel in CustomizablePanels)
                panel.gameObject.SetActive(false);
        }

        public List<ScriptMenuItem> menuItems = new List<ScriptMenuItem>();
        /// <summary>
        /// Page size; UpdateItems resets take to maxItems before each redraw, so both stay eight
        /// here.
        /// </summary>
        private int maxItems = 8;
        private int take = 8;

        public void RemoveMenuItem(string key)
        {
            // Keeps items with no key or a different key, so every item sharing the key is removed
            // and keyless items always survive.
            var filteredMenu = menuItems.Where(sc => sc._key == null || sc._key != key).ToList();
            // ClearMenu empties menuItems, so the filtered copy is added back one by one, and each
            // add runs UpdateItems and redraws the menu again.
            ClearMenu();
            foreach (var item in filteredMenu) AddMenuItem(item);
        }

        public void AddMenuItem(ScriptMenuItem item)
        {
            menuItems.Add(item);
            // This delegate ignores rawAction and passes no arguments; it lasts only until
            // UpdateItems clears and redraws every slot right after.
            AddMenuItem(item._key, item._icon, item._color, item._text, item._textColor,
                delegate { item._action?.Invoke(JsValue.Undefined, new JsValue[] { }); });

            UpdateItems();
        }

        public void RefreshMenu()
        {
            // A copy is needed because ClearMenu empties menuItems before the items are added
            // back.
            var cachedMenu = menuItems.GetRange(0, menuItems.Count);
            ClearMenu();

            foreach (var item in cachedMenu) AddMenuItem(item);
        }

        public void ClearMenu()
        {
            // Emptying the model here means every caller that rebuilds must copy the list first.
            menuItems.Clear();

            foreach (var panel in CustomizablePanels)
            {
                // Passing true also finds the buttons while the menu root or the panel is hidden.
                var customizableButtons = panel.GetComponentsInChildren<Button>(true);

                foreach (var b in customizableButtons)
                    b.gameObject.SetActive(false);

                // Hiding each panel after its buttons frees all slots, so the next AddMenuItem
                // fills panels from the first one again.
                panel.gameObject.SetActive(false);
            }

            UpdateSizes(MenuOpen);
        }

        public void AddIcon(string key, string thumbnailUrl)
        {
            // Each setter also changes the stored item, so a rebuild keeps the change.
            foreach (var item in menuItems.Where(i => i._key == key)) item._icon = thumbnailUrl;
            // Only active buttons are searched, so a key on a hidden slot is never matched and the
            // button is left as it is.
            var menuButton = CustomizablePanels.Select(panel =>
                panel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.gameObject.activeSelf && b.gameObject.name == key)).FirstOrDefault(b => b != null);
            // The stored item was still changed, so an item on another page picks up the new icon
            // at the next redraw.
            if (menuButton == null)
                return;

            if (thumbnailUrl == null)
            {
                // A null URL hides the icon; a later icon load shows it again.
                menuButton.transform.Find("Image").GetComponent<RawImage>().enabled = false;
                return;
            }

            // The texture is set when the load completes, and only if the slot still holds this key.
            ScriptManager.Instance.Assets.LoadAssetFromUrl("icon", thumbnailUrl, (asset) =>
            {
                if (menuButton.gameObject.name != key)
                    return;
                var image = menuButton.transform.Find("Image").GetComponent<RawImage>();
                image.texture = ((ImageAsset)asset).Image;
                image.enabled = true;
            });
        }

        public void AddColor(string key, ZALVETIXColor color)
        {
            foreach (var item in menuItems.Where(i => i._key == key)) item._color = color;
            var menuButton = CustomizablePanels.Select(panel =>
                panel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.gameObject.activeSelf && b.gameObject.name == key)).FirstOrDefault(b => b != null);
            if (menuButton == null)
                return;

            // A null color restores the default fill: dark grey at 50 of 255 per channel and about
            // 78 percent opacity (200 of 255), as AddMenuItem uses.
            if (color != null)
                menuButton.GetComponent<Image>().color = color;
            else
                menuButton.GetComponent<Image>().color = new UnityEngine.Color(50 / 255f, 50 / 255f, 50 / 255f, 200 / 255f);
        }

        public void AddText(string key, string text)
        {
            foreach (var item in menuItems.Where(i => i._key == key)) item._text = text;
            var menuButton = CustomizablePanels.Select(panel =>
                panel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.gameObject.activeSelf && b.gameObject.name == key)).FirstOrDefault(b =>
                b != null);
            if (menuButton == null)
                return;

            // A null text empties the label rather than keeping the old one.
            if (text != null)
                menuButton.GetComponentInChildren<Text>(true).text = text;
            else
                menuButton.GetComponentInChildren<Text>(true).text = "";
        }

        public void AddTextColor(string key, ZALVETIXColor textColor)
        {
            foreach (var item in menuItems.Where(i => i._key == key)) item._textColor = textColor;
            var menuButton = CustomizablePanels.Select(panel =>
                panel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.gameObject.activeSelf && b.gameObject.name == key)).FirstOrDefault(b =>
                b != null);
            if (menuButton == null)
                return;

            // A null text color falls back to white, the same default AddMenuItem uses.
            if (textColor != null)
                menuButton.GetComponentInChildren<Text>(true).color = textColor;
            else
                menuButton.GetComponentInChildren<Text>(true).color = UnityEngine.Color.white;
        }

        public void AddCallback(string key, Func<JsValue, JsValue[], JsValue> callback)
        {
            // Stored as _action; every redraw uses rawAction instead whenever the item has one,
            // even if this call came later.
            foreach (var item in menuItems.Where(i => i._key == key)) item._action = callback;
            var menuButton = CustomizablePanels.Select(panel =>
                panel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.gameObject.activeSelf && b.gameObject.name == key)).FirstOrDefault(b =>
                b != null);

            if (menuButton == null)
                return;

            // Old listeners are removed so a click runs only the new callback, not the one set
            // when the slot was filled.
            menuButton.onClick.RemoveAllListeners();
            menuButton.onClick.AddListener(() => callback(JsValue.Undefined, Array.Empty<JsValue>()));
        }

        public void AddCallback(string key, Action callback)
        {
            // After this, each redraw wires the button to this action rather than to the item's
            // _action.
            foreach (var item in menuItems.Where(i => i._key == key)) item.rawAction = callback;
            var menuButton = CustomizablePanels.Select(panel =>
                panel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.gameObject.activeSelf && b.gameObject.name == key)).FirstOrDefault(b =>
                b != null);

            if (menuButton == null)
                return;

            menuButton.onClick.RemoveAllListeners();
            menuButton.onClick.AddListener(callback.Invoke);
        }

        public void AddMenuItem(string key, string thumbnailUrl, ZALVETIXColor color, string text, ZALVETIXColor textColor, Action callback)
        {
            // Finds the first panel, in array order, that still has an inactive button, an
            // inactive button being a free slot.
            var freePanel = CustomizablePanels.FirstOrDefault(panel =>
            {
                var freeButton = panel.GetComponentsInChildren<Button>(true)
                    .FirstOrDefault(button => !button.gameObject.activeSelf);
                if (freeButton != null)
                    return true;
                return false;
            });

            // With every slot taken the item is not drawn; when called from the item overload, the
            // item stays in menuItems without a button.
            if (freePanel == null)
                return;
            freePanel.gameObject.SetActive(true);

            // activeSelf, unlike isActiveAndEnabled, does not depend on the menu root being shown.
            var buttonToSet = freePanel.GetComponentsInChildren<Button>(true)
                .FirstOrDefault(button => !button.gameObject.activeSelf);

            if (buttonToSet == null)
                return;

            // The slot is named after the key; the setters and the icon load callback find the
            // slot by this name.
            buttonToSet.gameObject.name = key;
            lastCreatedButton = buttonToSet;

            buttonToSet.gameObject.SetActive(true);
            buttonToSet.enabled = true;

            // Listeners are cleared either way, so a reused slot never keeps the previous item's
            // click; a null callback leaves the button doing nothing.
            if (callback == null)
            {
                buttonToSet.onClick.RemoveAllListeners();
            }
            else
            {
                buttonToSet.onClick.RemoveAllListeners();
                buttonToSet.onClick.AddListener(callback.Invoke);
            }

            // With a URL the image keeps its current state until the load completes; without one
            // it is hidden at once.
            if (thumbnailUrl != null)
            {
                ScriptManager.Instance.Assets.LoadAssetFromUrl("icon", thumbnailUrl, (asset) =>
                {
                    // A slot reassigned to another item before the load completes keeps that item's icon.
                    if (buttonToSet.gameObject.name != key)
                        return;
                    var image = buttonToSet.transform.Find("Image").GetComponent<RawImage>();
                    image.texture = ((ImageAsset)asset).Image;
                    image.enabled = true;
                });
            }
            else 
            {
                buttonToSet.transform.Find("Image").GetComponent<RawImage>().enabled = false;
            }

            if (text != null)
                buttonToSet.GetComponentInChildren<Text>(true).text = text;
            else
                buttonToSet.GetComponentInChildren<Text>(true).text = "";

            if (textColor != null) 
                buttonToSet.GetComponentInChildren<Text>(true).color = textColor;
            else 
                buttonToSet.GetComponentInChildren<Text>(true).color = UnityEngine.Color.white;

            if (color != null)
                buttonToSet.GetComponent<Image>().color = color;
            else
                buttonToSet.GetComponent<Image>().color = new UnityEngine.Color(50 / 255f, 50 / 255f, 50 / 255f, 200 / 255f);
        }

        public void UpdateItems()
        {
            // Moves a skip past the end to the last full page: with 10 items and skip 12, skip
            // becomes 2 and items 2 to 9 are drawn. With eight or fewer items it can go negative,
            // but the next branch resets it to 0.
            if (skip > menuItems.Count) skip = menuItems.Count - take;

            // Eight items or fewer: all are redrawn from the first slot. This branch leaves at
            // most eight stored items, so the next one cannot also run.
            if (menuItems.Count <= maxItems)
            {
                skip = 0;
                take = maxItems;
                List<ScriptMenuItem> cachedItems = new List<ScriptMenuItem>();
                cachedItems.AddRange(menuItems);

                ClearMenu();

                foreach (ScriptMenuItem item in cachedItems)
                {
                    // ClearMenu emptied menuItems, so each cached item is stored again before its
                    // slot is filled.
                    menuItems.Add(item);
                    // As on a page beyond eight items, a rawAction takes precedence.
                    AddMenuItem(item._key, item._icon, item._color, item._text, item._textColor,
                        item.rawAction ?? delegate { item._action?.Invoke(JsValue.Undefined, new JsValue[] { }); });
                }
            }

            // More than eight items: only items skip to skip+7 get slots, while the full list is
            // put back into menuItems afterwards.
            if (menuItems.Count > maxItems)
            {
                List<ScriptMenuItem> cachedItems = new List<ScriptMenuItem>();
                cachedItems.AddRange(menuItems);

                ClearMenu();

                take = maxItems;

                for (int i = skip; i < skip + take; i++)
                {
                    // Past the last item the slot gets a blank entry with no key, icon, text or
                    // callback, so a short last page still fills eight slots.
                    if (i >= cachedItems.Count)
                    {
                        AddMenuItem(null, null, null, null, null, null);
                        continue;
                    }

                    var item = cachedItems[i];

                    // The lambda captures this iteration's own item and reads _action when
                    // clicked, so a later change to the stored item is used.
                    Action action = () => {
                        item._action?.Invoke(JsValue.Undefined, new JsValue[] { });
                    };

                    if (cachedItems[i].rawAction != null)
                    {
                        action = item.rawAction;

                    }

                    AddMenuItem(cachedItems[i]._key, cachedItems[i]._icon, cachedItems[i]._color, cachedItems[i]._text,
                        cachedItems[i]._textColor, action);
                }

                // The loop never refills menuItems, so the whole cached list is restored here in
                // its original order.
                menuItems.AddRange(cachedItems);
            }
        }

        private void UpdateSizes(bool menuOpen)
        {
            var numPanels = CustomizablePanels.Count(p => p.gameObject.activeSelf);
        }

        public bool IsVisible()
        {
            // Reports the root's own active flag, whatever the state of its parents.
            return CustomMenu.activeSelf;
        }

        public void Show()
        {
            CustomMenu.SetActive(true);
        }

        public void Hide()
        {
            CustomMenu.SetActive(false);
        }

        /// <summary>
        /// All four click handlers defer to DidHitUIObject, which answers false for every hit.
        /// </summary>
        public bool OnGameObjectClicked(HitInfo hit)
        {
            return DidHitUIObject(hit);
        }

        public bool OnGameObjectClickDown(HitInfo hit)
        {
            return DidHitUIObject(hit);
        }

        public bool OnGameObjectClickHold(HitInfo hit)
        {
            return DidHitUIObject(hit);
        }

        public bool OnGameObjectClickUp(HitInfo hit)
        {
            return DidHitUIObject(hit);
        }

        /// <summary>
        /// A click on nothing leaves the menu unchanged.
        /// </summary>
        public void OnEmptyClick(HitInfo hit)
        {
            return;
        }

        private bool DidHitUIObject(HitInfo hit)
        {
            return false;
        }
    }
}
