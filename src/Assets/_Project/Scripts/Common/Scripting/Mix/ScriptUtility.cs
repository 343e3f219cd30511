/*
 * Checks the arguments a script passed to a native API function against ParameterDefinition
 * entries, each giving a name, a Jint value type and whether it is required, and reports the first
 * problem through Debugging.ThrowJsException. The count of required entries is checked first, then
 * each declared position in order. Arguments beyond the declared list are not examined.
 */
using System.Linq;
using Core.Utilities;
using Esprima.Ast;
using JetBrains.Annotations;
using Jint.Native;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Assets;
using UnityEngine;
using ArrayExpression = Esprima.Ast.ArrayExpression;

namespace Assets._Project.Scripts.Common.Scripting.Mix
{
    public static class ScriptUtility
    {
        public static void ValidateJsParameters([CanBeNull] JsValue[] jsParameters, string functionName,
            params ParameterDefinition[] parameters)
        {

            // With no definitions, any arguments pass, including null.
            if (parameters == null || parameters.Length == 0)
            {
                /* No parameters, so nothing to validate */
                return;
            }

            /* Mandatory parameters */
            var mandatoryCount = parameters.Count(p => p.required);

            // Example: with definitions (required, required, optional) and one argument,
            // mandatoryCount is 2, so this throws "between 2 and 3 arguments"; with two arguments
            // the count check passes and the loop then skips the missing optional third.
            if (jsParameters == null || jsParameters.Length < mandatoryCount)
            {
                Debugging.ThrowJsException(
                    $"Function {functionName} should have between {mandatoryCount} and {parameters.Length} arguments.");
                return;
            }

            /* Check types */
            for (int i = 0; i < parameters.Length; i++)
            {
                // Reached when optional parameters come before a required one that was not passed.
                // An omitted optional is skipped, so a later required one still throws.
                if (jsParameters.Length <= i)
                {
                    if (!parameters[i].required)
                    {
                        continue;
                    }

                    Debugging.ThrowJsException(
                        $"Function {functionName} missing required parameter {parameters[i].name} of type {parameters[i].type}");
                }

                // Types must match exactly, with no conversion, so a number passed where a string
                // is declared is rejected.
                if (jsParameters[i].Type != parameters[i].type)
                {
                    /* Mismatch */
                    Debugging.ThrowJsException(
                        $"Function {functionName} parameter {i} ({parameters[i].name}) should be a {parameters[i].type}");
                    return;
                }
            }
        }
    }
}
