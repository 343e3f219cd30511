using System;

namespace ZALVETIX.Common.Scripting
{
    // One file of a script: the line it starts at and its path.
    [Serializable]
    public class ScriptLineInfo
    {
        public int start;
        public string path;
    }
}
