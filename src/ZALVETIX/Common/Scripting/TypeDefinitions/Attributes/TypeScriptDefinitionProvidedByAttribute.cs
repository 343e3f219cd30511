/*
 * Marks a constructor, method, property or field with a Type and a member name. AllowMultiple lets
 * one member point at several named entries.
 */
namespace ZALVETIX.Common.Scripting.TypeDefinitions.Attributes {
    using System;

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class TypeScriptDefinitionProvidedByAttribute : Attribute {
        public TypeScriptDefinitionProvidedByAttribute(Type type, string name) {
            Type = type;
            Name = name;
        }

        public Type Type { get; set; }
        public string Name { get; set; }
    }
}
