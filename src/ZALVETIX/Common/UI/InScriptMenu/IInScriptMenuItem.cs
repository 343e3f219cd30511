/*
 * Contract for a single menu item that sets its image, text and Action callback.
 */
using System;
using UnityEngine;

namespace ZALVETIX.Common.UI.InScriptMenu
{
    public interface IInScriptMenuItem
    {
        void SetImage(Texture2D image);
        void SetCallback(Action callback);
        void SetText(string text);
    }
}
