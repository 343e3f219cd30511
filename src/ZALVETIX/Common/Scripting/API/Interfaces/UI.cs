using Assets;
using Jint.Native;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Objects;
using ZALVETIX.Common.Scripting.API.Utility;
using ZALVETIX.Common.UI;
using ZALVETIX.Common.UI.InScriptMenu;
using ZALVETIX.Common.UI.PortableMenu;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace ZALVETIX.Common.Scripting.API.Interfaces
{
    public static class UI
    {
        /// <summary>
        /// Creates a new UI Text Item
        /// </summary>
        public static FenvotecObject text(string text)
        {
            // The label's font size is 3 at unit scale; the container resizes to fit the text.
            var go = new GameObject();
            var textComponent = go.AddComponent<TextMeshPro>();

            textComponent.text = text;
            textComponent.rectTransform.localScale = new Vector3(1, 1, 1);
            textComponent.fontSize = 3;
            textComponent.autoSizeTextContainer = true;

            var collider = go.AddComponent<MeshCollider>();
            // The collider takes the mesh as it stands now, so it does not follow later text
            // changes.
            collider.sharedMesh = textComponent.mesh;

            return go.GetOrCreate<FenvotecObject>();
        }

        /// <summary>
        /// Get the width of a UI Text item
        /// </summary>
        public static float getWidth(FenvotecObject obj)
        {
            // Width and height are read only from objects with text and a RectTransform on the
            // root; anything else returns 0.
            if (obj.gameObject.GetComponentInChildren<TextMeshPro>() != null)
            {
                var rectTransform = obj.gameObject.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    return rectTransform.rect.width;
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the height of a UI Text item
        /// </summary>
        public static float getHeight(FenvotecObject obj)
        {
            if (obj.gameObject.GetComponentInChildren<TextMeshPro>() != null)
            {
                var rectTransform = obj.gameObject.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    return rectTransform.rect.height;
                }
            }

            return 0;
        }


        /// <summary>
        /// Changes UI Text Item's text
        /// </summary>
        public static void changeText(FenvotecObject obj, String text)
        {
            // changeText and the other setters do nothing on objects without a TextMeshPro.
            TextMeshPro textItem = obj.gameObject.GetComponentInChildren<TextMeshPro>();
            if (textItem != null)
            {
                textItem.text = text;
            }
        }

        /// <summary>
        /// Changes UI Text Item's color
        /// </summary>
        public static void changeColor(FenvotecObject obj, Objects.Color color)
        {
            TextMeshPro textItem = obj.gameObject.GetComponentInChildren<TextMeshPro>();
            if (textItem != null)
            {
                textItem.color = (UnityEngine.Color)color;
            }
        }

        /// <summary>
        /// Changes UI Text Item's font size
        /// </summary>
        public static void changeFontSize(FenvotecObject obj, float fontSize)
        {
            TextMeshPro textItem = obj.gameObject.GetComponentInChildren<TextMeshPro>();
            if (textItem != null)
            {
                textItem.fontSize = fontSize;
            }
        }

        /// <summary>
        /// Sets a predefined cursor using a URL to an image
        /// </summary>
        public static void cursor(object url)
        {
            // Accepted and ignored so scripts that call it still run on this platform.
            Debugging.Warning(
                "Changing the Cursor is not supported on this platform.");
        }

        /// <summary>
        /// Enables or Disables the Cursor
        /// </summary>
        public static void enableCursor(bool enable)
        {
            Debugging.Warning(
                "Disabling the Cursor is not supported on this platform.");
        }

        // Function to add a motion controllable text item on the screen.
        public static void newTextItem(FenvotecObject ui, string text, string callback)
        {
            IInScriptMenu menu = ui.GetComponent<IInScriptMenu>();
            // The callback argument is not used; the item's action is empty.
            menu?.AddTextMenuItem(text, () =>
            {
            });
        }

        // Function to add an image button to the screen.
        public static void newImageItem(FenvotecObject ui, string image, string callback)
        {
            IAsset assetRef = ScriptManager.Instance.LoadedAssets.GetAsset(image);

            // Check if the asset reference is an image.
            if (!(assetRef is ImageAsset))
                return;

            var asset = (ImageAsset)assetRef;
            var imageObj = asset.Image;

            IInScriptMenu menu = ui.GetComponent<IInScriptMenu>();
            menu?.AddImageMenuItem(imageObj, () =>
            {
            });
        }

        // Function to add a UI item with an image and a text.
        public static void newUIItem(FenvotecObject ui, string image, string text, string callback)
        {
            // Create portable menu item
            PortableMenuItem item = ScriptManager.Instance.PortableMenuItemFactory.Create().GetComponent<PortableMenuItem>();

            // A null image clears the icon; an unknown name also leaves it empty through the ?.
            // below.
            if (image != null)
            {
                ImageAsset imageAsset = ScriptManager.Instance.LoadedAssets.GetAsset(image) as ImageAsset;
                item.SetIcon(imageAsset?.Image);
            }
            else
                item.SetIcon(null);

            if (text != null)
                item.SetText(text);

            // callback is passed to the engine by name when the item is selected.
            item.ActionPerformed += delegate(object sender, EventActionArgs eventArgs) // Call callback upon selection.
            {
                ScriptManager.Instance.Engine.Invoke(callback);
            };

            // Add to menu
            PortableMenu menu = ui.GetComponent<PortableMenu>();
            // Throws if ui has no PortableMenu component.
            menu.AddMenuItem(item);

            // Rotate all objects 180 degrees so they are oriented correctly when viewed by user
            IEnumerable<Transform> allChildren = ui.GetComponentsInChildren<Transform>(true);
            // Only direct children are turned 180 degrees; deeper descendants follow their
            // parents.
            IEnumerable<Transform> childItems = allChildren.Where(tr => tr.parent == ui.transform);
            foreach (Transform tr in childItems)
                tr.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        }

        /// <summary>
        /// Get new primed menu to be populated
        /// </summary>
        /// <returns></returns>
        public static FenvotecObject newUI()
        {
            var menu = ScriptManager.Instance.PortableMenuFactory.Create();
            menu.GetComponent<PortableMenu>();

            // Adds a new FenvotecObject to the created menu.
            return menu.AddComponent<FenvotecObject>();
        }

        /// <summary>
        /// Shows the portable menu and its UI elements, if it has been hidden
        /// </summary>
        public static void maximize(FenvotecObject menu)
        {
            menu.gameObject.GetComponent<PortableMenu>().MaximizeMenu();
        }

        /// <summary>
        /// Hides the portable menu and its UI elements
        /// </summary>
        public static void minimize(FenvotecObject menu)
        {
            menu.gameObject.GetComponent<PortableMenu>().MinimizeMenu();
        }
    }
}
