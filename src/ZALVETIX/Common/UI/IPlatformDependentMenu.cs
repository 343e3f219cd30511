/*
 * Declares two menu contracts: one with named items, Action callbacks and a show flag, the other
 * managing Mix entries, running them and updating their layout.
 */
using System;
using Jint.Native.Object;
using ZALVETIX.Common.Scripting.API;
using ZALVETIX.Common.Scripting.API.Objects;
using UnityEngine;
using Assets._Project.Scripts.Common.UI.InScriptMenu;
using Assets._Project.Scripts.Common.SceneControllers;

namespace ZALVETIX.Common.UI
{
    public interface IPlatformDependentMenu
    {
        void AddMenuItem(string menuItemName, Action action);
        
        void RemoveMenuItem(string menuItemName);
        
        void ClearMenu();

        /// <summary>
        /// One method both shows and hides the menu, depending on the bool.
        /// </summary>
        void ShowMenu(bool showMenu);
    }

    /// <summary>
    /// Unlike IPlatformDependentMenu, its items are Mix objects rather than named actions, and
    /// showing and hiding are separate methods.
    /// </summary>
    public interface IPlatformDependentMixMenu
    {
        void AddMix(Mix mix);
        void RunMix(Mix mix);
        void UpdateLayout();
        void ShowMenu();
        void HideMenu();
        void Clear();
        void RemoveMix(Mix mix);
    }
}
