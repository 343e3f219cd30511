/*
 * Menu for scripts shown on the VRMenu object: scripts add, change and remove items by key, and
 * every change calls UpdateItems, which paints the item list onto the fixed slot objects. Items
 * are kept in order in menuItems, while actions live apart in menuItemCallbacks by key, so an item
 * and its action can be set in either order. slotHandlers records the click handler each slot was
 * given, so the next refresh can detach it before attaching the handler for the slot's new item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._Project.Scripts.Common.Scripting.API;
using Assets._Project.Scripts.Common.UI;
using Assets._Project.Scripts.Common.UI.InScriptMenu;
using Core.Utilities;
using Jint.Native;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Objects;
using ZALVETIX.Common.UI;
using ZALVETIX.Common.UI.PortableMenu;
using UnityEngine;
using Color = ZALVETIX.Common.Scripting.API.Objects.Color;

public class VRCustomMenu : MonoBehaviour, ICustomMenu
{
    private List<ScriptMenuItem> menuItems = new List<ScriptMenuItem>();
    private Dictionary<string, Action> menuItemCallbacks = new Dictionary<string, Action>();
    private Dictionary<PortableMenuItem, EventHandler<EventActionArgs>> slotHandlers = new Dictionary<PortableMenuItem, EventHandler<EventActionArgs>>();

    public GameObject VRMenu;
    public PortableMenuItem[] menuItemObjects;
    /// <summary>
    /// Offset into menuItems of the item shown in the first slot.
    /// </summary>
    private int skip = 0;

    private void Start()
    {
        UpdateItems();

        // Slot 4 is wired once to reset the app data and reload it.
        menuItemObjects[4].ActionPerformed += (src, args) =>
        {
            ScriptManager.Instance.ResetDataAndReloadApp();
        };
    }

    public void Show()
    {
        VRMenu.SetActive(true);
    }

    public void Hide()
    {
        VRMenu.SetActive(false);
    }

    public bool IsVisible()
    {
        return VRMenu.activeSelf;
    }

    public void UpdateItems()
    {
        // Every slot but the last is filled. Example: five slots and two items: slots 0 and 1 show
        // items, slots 2 and 3 are cleared, and slot 4 keeps its own text and handler.
        for (int i = 0; i < menuItemObjects.Length - 1; i++)
        {
            int itemIndex = i + skip;
            PortableMenuItem menuItemObject = menuItemObjects[i];
            // Drops the handler an earlier refresh gave this slot, so a click runs only the item
            // the slot shows now.
            menuItemObject.ActionPerformed -= slotHandlers.GetValueOrDefault(menuItemObject);

            if (itemIndex >= menuItems.Count)
            {
                // If there is no menu item for that menu slot, clear it
                menuItemObject.SetText("");
                menuItemObject.SetIcon(null);
                continue;
            }

            ScriptMenuItem menuItem = menuItems[itemIndex];

            // Set text, if text is provided
            if (menuItem._text != null)
            {
                // An item without text leaves the slot's earlier text in place.
                menuItemObject.SetText(menuItem._text);
                if (menuItem._textColor != null)
                {
                    menuItemObject.SetTextColor(menuItem._textColor);
                }
            }

            // Set icon
            if (menuItem.iconTexture != null) // Already loaded
            {
                menuItemObject.SetIcon(menuItem.iconTexture);
            }
            else if (menuItem._icon != null) // Needs to be loaded first
            {
                // The loaded texture is cached on the item so later refreshes set it at once; a
                // null asset sets a null icon.
                AssetLoader.Instance.LoadAssetFromUrl("icon", menuItem._icon, (asset) =>
                {
                    menuItem.iconTexture = ((ImageAsset) asset)?.Image;
                    menuItemObject.SetIcon(menuItem.iconTexture);
                });
            }

            // Set item callback
            if (menuItemCallbacks.ContainsKey(menuItem._key))
            {
                slotHandlers[menuItemObject] = (sender, args) =>
                {
                    // The callback is looked up at click time, so AddCallback replacing it takes
                    // effect.
                    menuItemCallbacks[menuItem._key]();
                };
                menuItemObject.ActionPerformed += slotHandlers[menuItemObject];
            }
        }
    }

    public void RemoveMenuItem(string key)
    {
        // Removes every item with this key; items with a null key are kept.
        List<ScriptMenuItem> remainingItems = menuItems.Where(sc => sc._key == null || sc._key != key).ToList();
        // The callbacks stay registered by key, so the remaining items keep their actions.
        menuItems = remainingItems;
        UpdateItems();
    }

    public void AddMenuItem(ScriptMenuItem item)
    {
        // The overload appends the item's entry to menuItems.
        AddMenuItem(item._key, item._icon, item._color, item._text, item._textColor, () =>
        {
            // Calls the script function with undefined as this and no arguments; an item without
            // an action does nothing.
            item._action?.Invoke(JsValue.Undefined, new JsValue[0]);
        });
    }

    public void ClearMenu()
    {
        menuItems.Clear();
        UpdateItems();
    }

    public void AddIcon(string key, string thumbnailUrl)
    {
        // Only the first item with this key changes; an unknown key only refreshes the slots.
        ScriptMenuItem i = menuItems.FirstOrDefault(item => item._key == key);

        if (i != null)
        {
            i._icon = thumbnailUrl;
        }

        UpdateItems();
    }

    public void AddColor(string key, Color color)
    {
        ScriptMenuItem i = menuItems.FirstOrDefault(item => item._key == key);

        if (i != null)
        {
            i._color = color;
        }

        UpdateItems();
    }

    public void AddText(string key, string text)
    {
        ScriptMenuItem i = menuItems.FirstOrDefault(item => item._key == key);

        if (i != null)
        {
            i._text = text;
        }

        UpdateItems();
    }

    public void AddTextColor(string key, Color textColor)
    {
        ScriptMenuItem i = menuItems.FirstOrDefault(item => item._key == key);

        if (i != null)
        {
            i._textColor = textColor;
        }

        UpdateItems();
    }

    public void AddCallback(string key, Action callback)
    {
        if (menuItemCallbacks.ContainsKey(key))
        {
            menuItemCallbacks[key] = callback;
        }
        else
        {
            menuItemCallbacks.Add(key, callback);
        }

        UpdateItems();
    }

    public void AddCallback(string key, Func<JsValue, JsValue[], JsValue> callback)
    {
    }

    /// <summary>
    /// Duplicate keys add another item but share one callback, the newest one given.
    /// </summary>
    public void AddMenuItem(string key, string thumbnailUrl, Color color, string text, Color textColor, Action callback)
    {
        ScriptMenuItem i = new ScriptMenuItem(key, thumbnailUrl, color, text, textColor, null);
        menuItems.Add(i);

        if (menuItemCallbacks.ContainsKey(key))
        {
            menuItemCallbacks[key] = callback;
        }
        else
        {
            menuItemCallbacks.Add(key, callback);
        }

        UpdateItems();
    }
}
