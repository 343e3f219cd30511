/*
 * Contract for a main menu page that can be shown or hidden.
 */
using UnityEngine;

namespace Core.UI
{
    public interface IMainMenuPage
    {
        void Hide();
        void Show();
    }
}
