/*
 * Menu entry that stores a click callback and shows either an image, set as its renderer's main
 * texture, or text in a child TextMeshPro. DesktopInScriptMenu calls these setters after creating
 * the item and invokes Callback when the item's root object is clicked.
 */
using ZALVETIX.Common.UI.InScriptMenu;
using System;
using TMPro;
using UnityEngine;

namespace ZALVETIX.Desktop.UI
{
    public class DesktopInScriptMenuItem : MonoBehaviour, IInScriptMenuItem
    {
        /// <summary>
        /// Only SetCallback can assign this; it stays null until then.
        /// </summary>
        public Action Callback { get; private set; }

        public void SetImage(Texture2D image)
        {
            GetComponent<Renderer>().material.mainTexture = image;
        }

        public void SetCallback(Action callback)
        {
            Callback = callback;
        }

        public void SetText(string text)
        {
            GetComponentInChildren<TextMeshPro>().text = text;
        }
    }
}
