/*
 * Desktop implementation of the platform-dependent menu interface, attached as a MonoBehaviour.
 */
using ZALVETIX.Common.UI;
using System;
using UnityEngine;

namespace ZALVETIX.Desktop.UI
{
    public class DesktopMenu : MonoBehaviour, IPlatformDependentMenu
    {
        void Start()
        {

        }

        public void AddMenuItem(string menuItemName, Action action)
        {
            throw new NotImplementedException();
        }

        public void RemoveMenuItem(string menuItemName)
        {
            throw new NotImplementedException();
        }

        public void ClearMenu()
        {
            throw new NotImplementedException();
        }

        public void ShowMenu(bool showMenu)
        {
            throw new NotImplementedException();
        }
    }
}
