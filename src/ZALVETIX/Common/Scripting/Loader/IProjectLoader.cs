using System.Collections.Generic;
using Assets._Project.Scripts.Common.SceneControllers;
using Assets._Project.Scripts.Common.UI;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.Persistence;
using ZALVETIX.Common.Utility;
using UnityEngine;

namespace ZALVETIX.Common.Scripting.Loader
{
    /// <summary>
    /// The callback takes two strings and returns an IEnumerator; the lookup only happens once that
    /// enumerator is run, for example through StartCoroutine.
    /// </summary>
    public interface IProjectLoader
    {
        /// <summary>
        /// Loads a project from a url using a url from a filter.
        /// </summary>
        /// <param name="projectUrlCallback">callback used to get a url from a filter service</param>
        void LoadProject(System.Func<string, string, System.Collections.IEnumerator> projectUrlCallback);
    }
}
