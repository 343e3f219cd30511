/*
 * Contract for a menu that adds image or text items, each with an Action callback, and sets a
 * title.
 */
using System;
using UnityEngine;

namespace ZALVETIX.Common.UI.InScriptMenu
{
    public interface IInScriptMenu
    {
        void AddImageMenuItem(Texture2D image, Action callback);
        void AddTextMenuItem(string text, Action callback);
        void SetTitle(string title);
    }
}
