/*
 * Converts a fixed array of JavaScript arguments into a CLR object array for one requested
 * signature, or returns null when they do not fit. Each Match overload checks the argument count
 * first, then runs TryMatchParameter on each position in order, and the && chain stops at the
 * first failure. Trying several Match calls in turn picks the first signature that fits.
 */
using Jint;
using Jint.Native;

namespace Assets._Project.Scripts.Common.Scripting.Utility
{
    public class OverloadMatcher
    {
        private readonly JsValue[] jsParameters;

        public OverloadMatcher(JsValue[] jsParameters)
        {
            this.jsParameters = jsParameters;
        }
        /// <summary>
        /// Only object arguments are checked against ParamType; numbers, booleans and strings
        /// succeed for any ParamType as double, bool and string. So Match&lt;Vector&gt;() given the
        /// number 3 returns { 3.0 }, not null. Null and undefined reach the last branch and fail.
        /// </summary>
        private bool TryMatchParameter<ParamType>(JsValue jsParameter, out object match)
        {
            match = null;
            if (jsParameter.IsObject())
            {
                var objectValue = jsParameter.ToObject();
                if (objectValue is ParamType)
                {
                    match = objectValue;
                    return true;
                }
                return false;
            }
            else if (jsParameter.IsNumber())
            {
                // Every JavaScript number arrives as a double, even an integer such as 2.
                match = jsParameter.AsNumber();
                return true;
            }
            else if (jsParameter.IsBoolean())
            {
                match = jsParameter.AsBoolean();
                return true;
            }
            else if (jsParameter.IsDate())
            {
                match = jsParameter.AsDate();
                return true;
            }
            else if (jsParameter.IsString())
            {
                match = jsParameter.AsString();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Arguments past the requested count are ignored: three arguments still match a
        /// one-parameter signature by their first element alone.
        /// </summary>
        public object[] Match<Param0Type>()
        {
            if (jsParameters.Length == 0)
            {
                return null;
            }

            if (TryMatchParameter<Param0Type>(jsParameters[0], out object param0))
            {
                return new object[] { param0 };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Too few arguments return null before any element is read, so no index goes out of range.
        /// </summary>
        public object[] Match<Param0Type, Param1Type>()
        {
            if (jsParameters.Length < 2)
            {
                return null;
            }

            if (TryMatchParameter<Param0Type>(jsParameters[0], out object param0) &&
                TryMatchParameter<Param1Type>(jsParameters[1], out object param1))
            {
                return new object[] { param0, param1 };
            }
            else
            {
                return null;
            }
        }
        public object[] Match<Param0Type, Param1Type, Param2Type>()
        {
            if (jsParameters.Length < 3)
            {
                return null;
            }

            if (TryMatchParameter<Param0Type>(jsParameters[0], out object param0) &&
                TryMatchParameter<Param1Type>(jsParameters[1], out object param1) &&
                TryMatchParameter<Param2Type>(jsParameters[2], out object param2))
            {
                return new object[] { param0, param1, param2 };
            }
            else
            {
                return null;
            }
        }
        public object[] Match<Param0Type, Param1Type, Param2Type, Param3Type>()
        {
            if (jsParameters.Length < 4)
            {
                return null;
            }

            if (TryMatchParameter<Param0Type>(jsParameters[0], out object param0) &&
                TryMatchParameter<Param1Type>(jsParameters[1], out object param1) &&
                TryMatchParameter<Param2Type>(jsParameters[2], out object param2) &&
                TryMatchParameter<Param3Type>(jsParameters[3], out object param3))
            {
                return new object[] { param0, param1, param2, param3 };
            }
            else
            {
                return null;
            }
        }
    }
}
