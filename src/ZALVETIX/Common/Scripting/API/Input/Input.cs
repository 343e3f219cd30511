/*
 * Input queries for scripts on a platform without mouse, keyboard or controller support. Each
 * mouse or key query logs a warning and returns false or zero, and each controller method only
 * logs a warning. setMouseFree is the one call that acts: it builds a multi-platform action from
 * the flag and the script manager's gestures and runs it at once.
 */
using System.Collections.Generic;
using Assets;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting.MultiPlatformActions;
using UnityEngine;

namespace ZALVETIX.Common.Scripting.API.Input
{
    public static class Input
    {
        /// <summary>
        /// Check of if the left mouse button is down
        /// </summary>
        public static bool leftMouseButtonDown()
        {
            Debugging.Warning(
                "Left mouse button is not supported on this platform.");
            // Scripts get false on every call, so a script that polls for a click never sees one.
            return false;
        }

        /// <summary>
        /// Check of if the right mouse button is down
        /// </summary>
        public static bool rightMouseButtonDown()
        {
            Debugging.Warning(
                "Right mouse button is not supported on this platform.");
            return false;
        }

        /// <summary>
        /// Check of if the middle mouse button is down
        /// </summary>
        public static bool middleMouseButtonDown()
        {
            Debugging.Warning(
                "Middle mouse button is not supported on this platform.");
            return false;
        }

        public static float mouseScrollDelta()
        {
            Debugging.Warning(
                "Mouse scroll is not supported on this platform.");
            // A delta of zero means no scrolling, so a script that adds it to a value leaves the
            // value unchanged.
            return 0;
        }

        public static void setMouseFree(bool free)
        {
            // GetAction returns a delegate built from the option dictionary, and the trailing ()
            // runs it immediately rather than storing it. The keys are passed by name, so their
            // spelling must match what the action looks up.
            new SetMouseFreeAction().GetAction(new Dictionary<string, object>()
            {
                {"free", free},
                {"gestures", ScriptManager.Instance.Gestures}
            })();
        }

        public static bool keyDown(string key)
        {
            Debugging.Warning(
                "Keyboard input is not supported on this platform.");
            // The key argument is ignored, so every key reads as not pressed.
            return false;
        }

        public static void enableControllerRays(bool raysOn)
        {
            Debugging.Warning(
                "Controller rays are not supported on this platform.");
        }

        public static void resetLeftController()
        {
            Debugging.Warning(
                "Controllers are not supported on this platform.");
        }

        public static void resetRightController()
        {
            Debugging.Warning(
                "Controllers are not supported on this platform.");
        }
        
        /// <summary>
        /// newModel is not used; the call only logs a warning.
        /// </summary>
        public static void bindLeftController(GameObject newModel)
        {
            Debugging.Warning(
                "Binding controllers is not supported on this platform.");
        }

        public static void bindRightController(GameObject newModel)
        {
            Debugging.Warning(
                "Binding controllers is not supported on this platform.");
        }
    }
}
