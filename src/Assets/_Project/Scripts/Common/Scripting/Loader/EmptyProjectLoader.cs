/*
 * An IProjectLoader whose LoadProject ignores its callback, so it never loads a project.
 */
using System;
using System.Collections;
using ZALVETIX.Common.Scripting.Loader;
using UnityEngine;

namespace Assets._Project.Scripts.Common.Scripting.Loader
{
    public class EmptyProjectLoader : MonoBehaviour, IProjectLoader
    {
        public void LoadProject(Func<string, string, IEnumerator> projectUrlCallback)
        {}
    }
}
