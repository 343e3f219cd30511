/*
 * Shared singleton that script-invoking code passes to Debugging.ExecuteAndCatch whenever it runs
 * script callbacks.
 */
using Core.Utilities;
using ZALVETIX.Common.Scripting;
using UnityEngine;

namespace Assets._Project.Scripts.Common.Scripting.ErrorHandling
{
    public class ScriptErrorHandler : Singleton<ScriptErrorHandler>
    {
        internal void Error(string message)
        {
        }
    }
}
