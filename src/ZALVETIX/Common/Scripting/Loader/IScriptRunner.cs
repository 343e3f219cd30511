using System.Collections.Generic;
using ZALVETIX.Common.Scripting.API;
using ZALVETIX.Common.Scripting.API.Camera;
using ZALVETIX.Common.Scripting.Networking;
using UnityEngine;
using UnityEngine.Assertions;
using Script = ZALVETIX.Common.Scripting.Loader.Script;

namespace ZALVETIX.Common.Scripting.Loader
{
    public interface IScriptRunner
    {
        /// <summary>
        /// Receives the whole script list at once rather than one script per call.
        /// </summary>
        void Load(List<Script> scripts);
    }
}
