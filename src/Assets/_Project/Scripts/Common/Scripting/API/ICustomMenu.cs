/*
 * Contract for a menu whose items are keyed by string. An item can be added whole, or built up key
 * by key with its icon, color, callback, text and text color before UpdateItems is called. The
 * menu can also be cleared, shown or hidden.
 */
using ZALVETIX.Common.Scripting.API.Objects;
using System;
using Jint.Native;
using Assets._Project.Scripts.Common.UI.InScriptMenu;

namespace Assets._Project.Scripts.Common.Scripting.API
{
    public interface ICustomMenu
    {
        void AddMenuItem(string key,
            string thumbnailUrl,
            Color color,
            string text,
            Color textColor,
            Action callback);

        void RemoveMenuItem(string key);
        void AddIcon(string key, string iconUrl);
        void AddColor(string key, Color color);
        /// <summary>
        /// There are two callback overloads: one takes a script function on Jint values, the other
        /// a plain Action.
        /// </summary>
        void AddCallback(string key, Func<JsValue, JsValue[], JsValue> callback);
        void AddCallback(string key, Action callback);
        void AddText(string key, string text);
        void AddTextColor(string key, Color textColor);
        void ClearMenu();
        void UpdateItems();

        void AddMenuItem(ScriptMenuItem scriptMenuItem);
        
        bool IsVisible();

        void Show();

        void Hide();
    }
}
