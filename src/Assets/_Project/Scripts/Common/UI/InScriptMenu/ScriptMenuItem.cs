/*
 * Describes one entry of a script-built menu. The first constructor registers the item with its
 * menu by key, and each fluent setter stores the value, forwards it to the menu under the same key
 * and returns the item, so calls chain as item.text(...).color(...). The second constructor only
 * stores values and registers nothing.
 */
using Assets._Project.Scripts.Common.Scripting.API;
using ZALVETIX.Common.Scripting.API.Objects;
using System;
using Jint.Native;
using UnityEngine;
using Color = ZALVETIX.Common.Scripting.API.Objects.Color;

namespace Assets._Project.Scripts.Common.UI.InScriptMenu
{
    public class ScriptMenuItem
    {
        private ICustomMenu menu;
        public String _key;
        public String _text;
        public Color _color;
        public Color _textColor;
        public String _icon;

        public Action rawAction;
        public Func<JsValue, JsValue[], JsValue> _action;
        internal Texture2D iconTexture;

        /// <summary>
        /// Registration happens here, so the menu knows the item before any setter sends its key.
        /// </summary>
        public ScriptMenuItem(ICustomMenu menu, String key)
        {
            _key = key;
            this.menu = menu;
            menu.AddMenuItem(this);
        }

        public ScriptMenuItem(String key, String icon, Color color, string text, Color textColor, Func<JsValue, JsValue[], JsValue> callback)
        {
            _key = key;
            _icon = icon;
            _color = color;
            _text = text;
            _textColor = textColor;
            _action = callback;
        }

        public ScriptMenuItem text(String text)
        {
            this._text = text;
            menu.AddText(_key, text);
            return this;
        }

        public ScriptMenuItem textColor(Color textColor)
        {
            this._textColor = textColor;
            menu.AddTextColor(_key, textColor);
            return this;
        }

        public ScriptMenuItem icon(String iconUrl)
        {
            this._icon = iconUrl;
            menu.AddIcon(_key, iconUrl);
            return this;
        }

        public ScriptMenuItem color(Color color)
        {
            this._color = color;
            menu.AddColor(_key, color);
            return this;
        }

        /// <summary>
        /// The menu receives a parameterless wrapper that calls the script function with undefined
        /// as this and no arguments, discarding its result.
        /// </summary>
        public ScriptMenuItem action(Func<JsValue, JsValue[], JsValue> callback)
        {
            this._action = callback;
            menu.AddCallback(_key, () => callback.Invoke(JsValue.Undefined, Array.Empty<JsValue>()));
            return this;
        }
    }
}
