/*
 * Pairs a string of generated code with the Type it was produced from. Both properties can still
 * be set after construction.
 */
namespace ZALVETIX.Common.Scripting.TypeDefinitions.Entities {
    using System;

    public class GeneratedDefinition {
        public GeneratedDefinition(string code, Type fromObject) {
            Code = code;
            FromObject = fromObject;
        }

        public string Code { get; set; }
        public Type FromObject { get; set; }
    }
}
