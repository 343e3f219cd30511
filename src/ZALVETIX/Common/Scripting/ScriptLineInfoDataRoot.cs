using System;

namespace ZALVETIX.Common.Scripting
{
    // The line-info header of a script: where each of its files starts.
    [Serializable]
    public class ScriptLineInfoDataRoot
    {
        public ScriptLineInfo[] scripts;
    }
}
