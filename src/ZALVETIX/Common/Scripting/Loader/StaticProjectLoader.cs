/*
 * Implements the loader interface with an empty LoadProject, so the callback is never invoked.
 */
namespace ZALVETIX.Common.Scripting.Loader {
    using System;
    using System.Collections;
    using UnityEngine;

    public class StaticProjectLoader : MonoBehaviour, IProjectLoader {
        public void LoadProject(Func<string, string, IEnumerator> projectUrlCallback) {
        }
    }
}
