/*
 * Builds TypeScript declaration text by reflection. GenerateDefinitions gathers the namespace's
 * exported types into a set and passes each top-level one to Declare. Declare writes an enum or a
 * class with its constructors and members, then recurses into its gathered nested types. Member
 * types pass through Signature and Parameter to Map and MapName, which turn each into a TypeScript
 * name. The gathered set is shared by every step and decides whether a base is extended, a nested
 * type is written and a type is referred to by its name.
 */
namespace ZALVETIX.Common.Scripting.TypeDefinitions {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using ZALVETIX.Common.Scripting.TypeDefinitions.Attributes;
    using ZALVETIX.Common.Scripting.TypeDefinitions.Entities;

    /// <summary>
    /// Writes TypeScript declarations (.d.ts) for the public types of a namespace and the
    /// namespaces below it. Types from elsewhere are written as any.
    /// </summary>
    public static class Generator {
        /// <summary>
        /// DeclaredOnly means a class lists only the members it declares itself; those of a
        /// gathered base reach it through extends.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        public static string GenerateDefinitions(Assembly assembly, string @namespace) {
            // Exported types include public nested ones. The added dot keeps a sibling namespace
            // out: for "A.B", both "A.B" and "A.B.C" match but "A.Bc" does not.
            var declared = new HashSet<Type>(assembly.GetExportedTypes().Where(t =>
                t.Namespace == @namespace || (t.Namespace ?? "").StartsWith(@namespace + ".")));

            // Declare writes nested types inside their outer type, so only top-level ones start a
            // declaration here; ordinal sorting keeps the order independent of culture.
            var definitions = declared
                .Where(t => !t.IsNested)
                .OrderBy(t => t.FullName, StringComparer.Ordinal)
                .Select(t => new GeneratedDefinition(Declare(t, declared, "declare ", ""), t));

            return string.Join("\n", definitions.Select(d => d.Code));
        }

        private static string Declare(Type type, HashSet<Type> declared, string modifier, string indent) {
            var code = new StringBuilder();
            var inner = indent + "    ";
            // Drops the generic arity, so List`1 is written as List, with no type parameters.
            var name = type.Name.Split('`')[0];

            if (type.IsEnum) {
                code.Append($"{indent}{modifier}enum {name} {{\n");
                foreach (var value in Enum.GetNames(type)) {
                    // Enum.Parse by name gives the boxed value, which Convert.ToInt64 reads
                    // whatever the underlying integer type is; a byte-based member Red = 2 writes
                    // "Red = 2,".
                    var number = Convert.ToInt64(Enum.Parse(type, value));
                    code.Append($"{inner}{value} = {number},\n");
                }
                return code.Append($"{indent}}}\n").ToString();
            }

            // A base class that is declared too is extended; members of other bases are left out.
            var baseType = type.BaseType != null && declared.Contains(type.BaseType) ? $" extends {TypeName(type.BaseType)}" : "";
            code.Append($"{indent}{modifier}class {name}{baseType} {{\n");

            // An implicit parameterless constructor needs no declaration.
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
            // All or nothing: if any public constructor takes parameters, every public one is
            // written in metadata order, including a parameterless one. A type with no public
            // constructor gets none.
            if (constructors.Any(c => c.GetParameters().Length > 0)) {
                foreach (var constructor in constructors.OrderBy(c => c.MetadataToken)) {
                    code.Append($"{inner}constructor{Signature(constructor, declared)};\n");
                }
            }

            // Non-methods come first (false sorts before true), then methods, each group by
            // metadata token. Field tokens (table 0x04) sort below property tokens (0x17), so
            // fields come before properties. Accessors and overrides of object's methods such as
            // ToString are left out.
            var members = type.GetFields(Members).Where(f => !f.IsSpecialName).Cast<MemberInfo>()
                .Concat(type.GetProperties(Members).Where(p => p.GetGetMethod() != null && p.GetIndexParameters().Length == 0))
                .Concat(type.GetMethods(Members).Where(m => !m.IsSpecialName && m.GetBaseDefinition().DeclaringType != typeof(object)))
                .OrderBy(m => m.MemberType == MemberTypes.Method)
                .ThenBy(m => m.MetadataToken);

            var lines = new List<string>();
            foreach (var member in members) {
                // A property counts as static by its getter and as readonly when it has no public
                // setter. Const and readonly fields are readonly, methods never are: e.g. "static
                // readonly Count: number;".
                var prefix = (IsStatic(member) ? "static " : "") + (IsReadOnly(member) ? "readonly " : "");
                // Each TypeScriptDefinitionProvidedBy attribute gives one signature, from the named
                // member; without one (or if the named member is missing) the member's own is used.
                var providers = member.GetCustomAttributes<TypeScriptDefinitionProvidedByAttribute>()
                    .Select(a => a.Type.GetMember(a.Name, MemberTypes.Field | MemberTypes.Property | MemberTypes.Method,
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).FirstOrDefault())
                    .Where(m => m != null)
                    .DefaultIfEmpty(member);
                // Every line keeps the member's own name but takes the provider's signature.
                // GetMember returns every overload of a named method, and only the first one found
                // is used.
                lines.AddRange(providers.Select(p => $"{inner}{prefix}{member.Name}{Signature(p, declared)};\n"));
            }
            // Distinct drops overloads that map to the same text, e.g. Add(int a) and Add(double
            // a) both give "Add(a: number): void;".
            code.Append(string.Concat(lines.Distinct()));
            code.Append($"{indent}}}\n");

            // Only public nested types that were gathered are written. Their namespace block has
            // the class's name, so TypeScript merges the two and Outer.Inner resolves; deeper
            // nesting recurses one indent further.
            var nested = type.GetNestedTypes(BindingFlags.Public).Where(declared.Contains).OrderBy(t => t.Name, StringComparer.Ordinal).ToArray();
            if (nested.Length > 0) {
                code.Append($"{indent}{modifier}namespace {name} {{\n");
                foreach (var nestedType in nested) {
                    code.Append(Declare(nestedType, declared, "export ", inner));
                }
                code.Append($"{indent}}}\n");
            }

            return code.ToString();
        }

        // The part after a member's name: "(a: number): string" for methods, ": number" otherwise.
        private static string Signature(MemberInfo member, HashSet<Type> declared) {
            switch (member) {
                case MethodBase method:
                    var parameters = string.Join(", ", method.GetParameters().Select(p => Parameter(p, declared)));
                    // Only a MethodInfo has a return type; a constructor, the other MethodBase
                    // here, gets just its parameter list.
                    return method is MethodInfo info ? $"({parameters}): {Map(info.ReturnType, declared).NullableTypeName}" : $"({parameters})";
                case PropertyInfo property:
                    return ": " + Map(property.PropertyType, declared).NullableTypeName;
                case FieldInfo field:
                    return ": " + Map(field.FieldType, declared).NullableTypeName;
            }
            return ": any";
        }

        private static string Parameter(ParameterInfo parameter, HashSet<Type> declared) {
            var name = string.IsNullOrEmpty(parameter.Name) ? "arg" + parameter.Position : parameter.Name;
            var type = Map(parameter.ParameterType, declared).NullableTypeName;
            // A params array becomes a rest parameter of the array type, e.g. params int[] xs
            // gives "...xs: number[]"; any other optional parameter gets "?".
            if (parameter.IsDefined(typeof(ParamArrayAttribute))) {
                return $"...{name}: {type}";
            }
            return $"{name}{(parameter.IsOptional ? "?" : "")}: {type}";
        }

        private static TSType Map(Type type, HashSet<Type> declared) {
            if (type.IsByRef) {
                type = type.GetElementType();
            }

            var underlying = Nullable.GetUnderlyingType(type);
            // int? is mapped as int, which gives number, and is then marked nullable.
            if (underlying != null) {
                var value = Map(underlying, declared);
                value.IsNullable = true;
                return value;
            }

            return new TSType { TypeName = MapName(type, declared), DiscoveredClass = declared.Contains(type) ? type : null };
        }

        private static string MapName(Type type, HashSet<Type> declared) {
            // The checks run in order: primitives and strings come before gathered types, so a
            // gathered delegate or collection is referred to by its name rather than expanded.
            // char becomes string; decimal and the other primitives, IntPtr included, become
            // number.
            if (type == typeof(void)) return "void";
            if (type == typeof(bool)) return "boolean";
            if (type == typeof(string) || type == typeof(char)) return "string";
            if (type == typeof(object)) return "Object";
            if (type.IsPrimitive || type == typeof(decimal)) return "number";
            if (declared.Contains(type)) return TypeName(type);
            if (type.IsArray) {
                var element = Map(type.GetElementType(), declared);
                // A nullable element name goes in parentheses so that the array suffix applies to
                // all of it.
                return element.IsNullable ? $"({element.NullableTypeName})[]" : element.TypeName + "[]";
            }

            // Script values (Jint's JsValue and its kin) can be anything.
            if (type.IsGenericParameter || (type.Namespace ?? "").StartsWith("Jint")) return "any";

            if (typeof(Delegate).IsAssignableFrom(type)) {
                return FunctionType(type, declared);
            }

            // Any type that is or implements IEnumerable<T> is written as T[]: List<string> gives
            // string[], and Dictionary<int, string> gives any[], because its KeyValuePair elements
            // fall through to any.
            var enumerable = GenericInterface(type, typeof(IEnumerable<>));
            if (enumerable != null) {
                var element = Map(enumerable.GetGenericArguments()[0], declared);
                return element.IsNullable ? $"({element.NullableTypeName})[]" : element.TypeName + "[]";
            }

            return "any";
        }

        private static string FunctionType(Type type, HashSet<Type> declared) {
            // The bare Delegate and MulticastDelegate types have no Invoke method, so they become
            // Function.
            var invoke = type.GetMethod("Invoke");
            if (invoke == null) {
                return "Function";
            }

            var parameters = invoke.GetParameters();
            var returns = Map(invoke.ReturnType, declared).NullableTypeName;
            // Jint hands a script function over as (thisValue, arguments).
            if (parameters.Length == 2 && parameters.All(p => (p.ParameterType.Namespace ?? "").StartsWith("Jint")) && parameters[1].ParameterType.IsArray) {
                return $"(...args: any[]) => {returns}";
            }
            // Other delegates keep their own parameter names: Action<int> gives "(obj: number) =>
            // void" and Func<int, string> gives "(arg: number) => string".
            return $"({string.Join(", ", parameters.Select(p => Parameter(p, declared)))}) => {returns}";
        }

        private static Type GenericInterface(Type type, Type definition) {
            // The type itself is tried first because GetInterfaces on IEnumerable<T> does not list
            // IEnumerable<T>; the first match found wins.
            return new[] { type }.Concat(type.GetInterfaces())
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == definition);
        }

        // Nested types are named through their outer type, as in Outer.Inner.
        private static string TypeName(Type type) {
            var name = type.Name.Split('`')[0];
            return type.IsNested ? TypeName(type.DeclaringType) + "." + name : name;
        }

        private static bool IsStatic(MemberInfo member) {
            switch (member) {
                case FieldInfo field: return field.IsStatic;
                // The getter is not null here, because only properties with a public getter are
                // gathered.
                case PropertyInfo property: return property.GetGetMethod().IsStatic;
                case MethodBase method: return method.IsStatic;
            }
            return false;
        }

        private static bool IsReadOnly(MemberInfo member) {
            switch (member) {
                case FieldInfo field: return field.IsInitOnly || field.IsLiteral;
                case PropertyInfo property: return property.GetSetMethod() == null;
            }
            return false;
        }
    }
}
