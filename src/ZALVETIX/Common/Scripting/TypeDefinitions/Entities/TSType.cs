/*
 * Holds a type name for TypeScript output together with a nullable flag and the System.Type it was
 * found from.
 */
namespace ZALVETIX.Common.Scripting.TypeDefinitions.Entities {
    internal class TSType {
        private string typeName;

        public string TypeName {
            get {
                // Only the exact name Object is mapped to any, and only when read. The stored
                // field keeps the raw value.
                if (typeName == "Object") {
                    return "any";
                }
                return typeName;
            }
            set {
                this.typeName = value;
            }
        }

        /// <summary>
        /// For example, a nullable string reads as string | null, and a nullable Object reads as
        /// any | null.
        /// </summary>
        public string NullableTypeName => IsNullable ? (TypeName + " | null") : TypeName;

        public System.Type DiscoveredClass { get; set; }
        public bool IsNullable { get; set; }
    }
}
