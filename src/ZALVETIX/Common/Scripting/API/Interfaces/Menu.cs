/*
 * Gives scripts the in-script menu through a single ScriptMenu that is created lazily and kept in
 * a static field. add wraps the script manager's InScriptMenu and a key in a ScriptMenuItem whose
 * chained setters configure that entry. setMenuItem drives add and those setters from plain script
 * objects. remove, clear, show and hide pass straight through to InScriptMenu, so ScriptMenu
 * itself holds no state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZALVETIX.Common.GameObjects;
using UnityEngine;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Objects;
using Jint;
using Jint.Native;
using TMPro;
using ZALVETIX.Common.UI.InScriptMenu;
using Assets._Project.Scripts.Common.UI.InScriptMenu;

namespace ZALVETIX.Common.Scripting.API.Interfaces
{
    public static class Menu
    {
        /// <summary>
        /// Backing field for menu; it stays null until menu is first read.
        /// </summary>
        private static ScriptMenu _Menu;

        public static ScriptMenu menu
        {
            get
            {
                // The menu is created on first read and reused after that, so every script gets
                // the same ScriptMenu.
                if (_Menu == null)
                    _Menu = new ScriptMenu();
                return _Menu;
            }

            private set { _Menu = value; }
        }

        public class ScriptMenu
        {
            /// <summary>
            /// Sets one or more menu items
            /// </summary>
            public void setMenuItem(object[] items)
            {
                foreach (object item in items)
                {
                    // Each item must be a string-keyed dictionary; anything else makes this cast
                    // throw, and the remaining items are not processed.
                    var menuItem = (IDictionary<string, object>)item;

                    // Items without a "key" entry are skipped without notice.
                    if (menuItem.ContainsKey("key"))
                    {
                        // Each setter's result is assigned back to sim so that the next setter
                        // acts on it. Example: {key: "a", text: "Go"} calls add("a") and then
                        // text("Go"), leaving the action, icon and colors unset.
                        var sim = add((string)menuItem["key"]);

                        if (menuItem.ContainsKey("action"))
                            sim = sim.action((Func<JsValue, JsValue[], JsValue>)menuItem["action"]);

                        if (menuItem.ContainsKey("text"))
                            sim = sim.text((string)menuItem["text"]);
                        
                        if (menuItem.ContainsKey("icon"))
                            sim = sim.icon((string)menuItem["icon"]);

                        if (menuItem.ContainsKey("color"))
                            sim = sim.color((Objects.Color)menuItem["color"]);

                        if (menuItem.ContainsKey("textColor"))
                            sim = sim.textColor((Objects.Color)menuItem["textColor"]);

                    }
                }
            }

            /// <summary>
            /// Removes an item from the menu given the key
            /// </summary>
            public void remove(string key)
            {
                Singleton<ScriptManager>.Instance.InScriptMenu.RemoveMenuItem(key);
            }

            /// <summary>
            /// Adds a new menu item
            /// </summary>
            public ScriptMenuItem add(string key)
            {                
                // This only wraps the shared InScriptMenu with the key; setMenuItem needs the
                // returned object's setters to chain.
                return new ScriptMenuItem(Singleton<ScriptManager>.Instance.InScriptMenu, key);
            }

            /// <summary>
            /// Clears the menu of all items
            /// </summary>
            public void clear()
            {
                Singleton<ScriptManager>.Instance.InScriptMenu.ClearMenu();
            }

            /// <summary>
            /// Shows the menu
            /// </summary>
            public void show()
            {
                Singleton<ScriptManager>.Instance.InScriptMenu.Show();
            }

            /// <summary>
            /// Hides the Menu
            /// </summary>
            public void hide()
            {
                Singleton<ScriptManager>.Instance.InScriptMenu.Hide();
            }                       
        }
    }
}
