/*
 * Contract for a menu item that holds a Mix and exposes its Transform and run button. It also has
 * a Minimize coroutine that takes an Action callback.
 */
using System;
using System.Collections;
using Assets._Project.Scripts.Common.SceneControllers;
using UnityEngine;

namespace ZALVETIX.Common.UI
{
    public interface IMixMenuItem
    {
        void SetMix(Mix mix);
        Mix GetMix();
        Transform GetTransform();
        IEnumerator Minimize(Action callback);
        GameObject GetRunButton();
    }
}
