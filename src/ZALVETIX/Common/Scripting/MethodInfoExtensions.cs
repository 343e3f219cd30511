/*
 * Turns a reflected method into a delegate whose type comes from its parameter types followed by
 * its return type, so void methods get an Action type and others a Func type.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace ZALVETIX.Common.Scripting
{
    public static class MethodInfoExtensions
    {
        public static System.Delegate CreateDelegate(this MethodInfo method)
        {
            // No target object is bound, and a failed bind returns null rather than throwing.
            return System.Delegate.CreateDelegate(Expression.GetDelegateType(
                (from parameter in method.GetParameters() select parameter.ParameterType)
                .Concat(new[] { method.ReturnType })
                .ToArray()),
                    firstArgument: null,
                    method: method,
                    throwOnBindFailure: false);
        }
    }
}
