/*
 * Sample types covering a static field, a nullable property, a method that takes a custom class,
 * public members whose definitions point through TypeScriptDefinitionProvidedByAttribute to
 * private methods, and a small class hierarchy.
 */
namespace ZALVETIX.Common.Scripting.TypeDefinitions.Test {
    using ZALVETIX.Common.Scripting.TypeDefinitions.Attributes;
    using System;
    
    public class ExampleClass {
        public static Boz boz;
        public Nullable<int> Num { get; set; }

        public string test(int num, Boz boz) {
            return num.ToString();
        }

        /// <summary>
        /// Refers to the private _foo on this class by its name as a string, so renaming _foo
        /// breaks the link.
        /// </summary>
        [TypeScriptDefinitionProvidedByAttribute(typeof(ExampleClass), "_foo")]
        public void foo(System.Func<JsValue, JsValue[], JsValue> onAssetLoaded) {
        }

        private void _foo(Func<string, bool> onAssetLoaded) {
        }

        /// <summary>
        /// Two attributes on one member, allowed by AllowMultiple, each naming a private method
        /// with a different signature.
        /// </summary>
        [TypeScriptDefinitionProvidedByAttribute(typeof(ExampleClass), "_overload_wizz")]
        [TypeScriptDefinitionProvidedByAttribute(typeof(ExampleClass), "_overload_wizz2")]
        public void wizz(JsValue[] args) {
        }

        private bool _overload_wizz(string arg1, Nullable<int> arg2) {
            return false;
        }

        private void _overload_wizz2(string arg1) {
        }
    }

    public class Boz {
        public int Baz { get; set; }
    }

    public class JsValue { }

    public class SubClass {
        public string SubFoo { get; set; }
        public bool SubBar { get; set; }
        public SubClass2 SubSubBoy { get; set; }

    }

    public class InterfaceBoy {
        public string _Id { get; set; }
        public string _Rev { get; set; }
    }

    /// <summary>
    /// Inherits _Id and _Rev from InterfaceBoy and is reached from SubClass through SubSubBoy,
    /// giving a nested, inherited case.
    /// </summary>
    public class SubClass2 : InterfaceBoy {
        public string Hello { get; set; }
        public bool World { get; set; }
    }
}
