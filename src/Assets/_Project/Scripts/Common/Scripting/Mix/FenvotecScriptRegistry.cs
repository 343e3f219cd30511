/*
 * Keeps one process-wide table from names to script function values, shared by every engine,
 * filled by RegisterFunction and fired by name with ExecuteFunction; Clear empties it.
 */
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Native.Function;
using System.Collections.Generic;


namespace Assets._Project.Scripts.Common.Scripting.Mix
{
    public static class FenvotecScriptRegistry
    {
        static Dictionary<string, JsValue> functions = new Dictionary<string, JsValue>();

        public static void RegisterFunction(string funcName, JsValue function)
        {
            // First registration wins: a second function under a name already present is ignored,
            // not replaced.
            if ((funcName != null) && (!functions.ContainsKey(funcName)))
            {
                functions.Add(funcName, function);
            }
        }

        public static void ExecuteFunction(string funcName, Engine engine, object scriptArgs)
        {
            if (funcName == null) return;
            // An unknown name leaves function null, which the test below skips without calling
            // anything.
            functions.TryGetValue(funcName, out JsValue function);
            if ((function != JsValue.Null) && (function != JsValue.Undefined) && (function != null))
            {
                var args = JsValue.FromObject(engine, scriptArgs);
                function.Call(new JsValue[] { args });
            }
       }

        public static void Clear()
        {
            if (functions != null)
            {
                functions.Clear();
            }
        }
    }
}
