/*
 * Describes one expected script argument: its name, its Jint value type and whether it must be
 * given. The constructor sets all three, and they are read-only after that.
 */
using Jint.Runtime;

namespace Assets._Project.Scripts.Common.Scripting.Mix
{
    /// <summary>
    /// One expected script argument, as ScriptUtility.ValidateJsParameters checks it.
    /// </summary>
    public class ParameterDefinition
    {
        public string name { get; }
        public Types type { get; }
        public bool required { get; }

        public ParameterDefinition(string name, Types type, bool required)
        {
            this.name = name;
            this.type = type;
            this.required = required;
        }
    }
}
