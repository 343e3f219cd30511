/*
 * Contract whose Load method takes a list of Script objects to load.
 */
using System.Collections.Generic;
using ZALVETIX.Common.Scripting.API;
using UnityEngine;
using UnityEngine.Assertions;

namespace ZALVETIX.Common.Scripting.Loader
{
    public interface IScriptRunner
    {
        void Load(List<Script> scripts);
    }
}
