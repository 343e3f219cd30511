/*
 * Holds JavaScript source as public static strings; evaluating them defines a global isFunction
 * helper and adds find, findIndex and includes to Array.prototype where the engine lacks them.
 * helperFunctions starts with a newline, and every polyfill block but the last ends with blank
 * lines, so the pieces can be joined or appended to other script text while each statement stays
 * on its own line.
 */
using System;

namespace Assets._Project.Scripts.Common.Scripting
{
    /// <summary>
    /// isFunction checks the tag that Object.prototype.toString gives a value, which is '[object
    /// Function]' for ordinary functions. Because of the &amp;&amp;, a falsy argument is returned
    /// as is rather than as false: isFunction(0) yields 0 and isFunction(null) yields null, both
    /// still falsy in a condition, while any truthy non-function yields false.
    /// </summary>
    public class ScriptConstants
    {
        // Commonly used functions for scripting
        public static string helperFunctions =
            "\nfunction isFunction(functionToCheck) {\n" +
            "\treturn functionToCheck && {}.toString.call(functionToCheck) === '[object Function]';\n" +
            "}";

        /// <summary>
        /// Each block is guarded by a check for the method, so a built-in one is kept.
        /// defineProperty with only value makes the method non-enumerable, non-writable and
        /// non-configurable, so for-in over arrays does not list it. length &gt;&gt;&gt; 0 forces
        /// an unsigned 32-bit count: undefined gives 0, -1 gives 4294967295. find returns the first
        /// element passing the predicate or undefined; findIndex returns its index or -1. includes
        /// truncates fromIndex with | 0 and counts a negative one from the end: length 5 with -2
        /// starts at 3, and -9 clamps to 0. Its sameValueZero lets NaN match NaN.
        /// </summary>
        public static string arrayPrototypes =
            // Array.prototype.find
            "if (!Array.prototype.find) {\n" +
            "Object.defineProperty(Array.prototype, 'find', {\n" +
            "value: function(predicate)\n" +
            "        {\n" +
            "            // 1. Let O be ? ToObject(this value).\n" +
            "            if (this == null)\n" +
            "            {\n" +
            "                throw new TypeError('\"this\" is null or not defined');\n" +
            "            }\n\n" +
            "            var o = Object(this);\n\n" +
            "            // 2. Let len be ? ToLength(? Get(O, \"length\")).\n" +
            "            var len = o.length >>> 0;\n\n" +
            "            // 3. If IsCallable(predicate) is false, throw a TypeError exception.\n" +
            "            if (typeof predicate !== 'function')\n" +
            "            {\n" +
            "                throw new TypeError('predicate must be a function');\n" +
            "            }\n\n" +
            "            // 4. If thisArg was supplied, let T be thisArg; else let T be undefined.\n" +
            "            var thisArg = arguments[1];\n\n" +
            "            // 5. Let k be 0.\n" +
            "            var k = 0;\n\n" +
            "            // 6. Repeat, while k < len\n" +
            "            while (k < len)\n" +
            "            {\n" +
            "                // a. Let Pk be ! ToString(k).\n" +
            "                // b. Let kValue be ? Get(O, Pk).\n" +
            "                // c. Let testResult be ToBoolean(? Call(predicate, T, « kValue, k, O »)).\n" +
            "                // d. If testResult is true, return kValue.\n" +
            "                var kValue = o[k];\n" +
            "                if (predicate.call(thisArg, kValue, k, o))\n" +
            "                {\n" +
            "                    return kValue;\n" +
            "                }\n" +
            "                // e. Increase k by 1.\n" +
            "                k++;\n" +
            "            }\n\n" +
            "            // 7. Return undefined.\n" +
            "            return undefined;\n" +
            "        }\n    });\n}\n\n" +
            // Array.prototype.findIndex
            "// https://tc39.github.io/ecma262/#sec-array.prototype.findIndex\n" +
            "if (!Array.prototype.findIndex) {\n" +
            "Object.defineProperty(Array.prototype, 'findIndex', {\n" +
            "value: function(predicate)\n" +
            "{\n" +
            "    // 1. Let O be ? ToObject(this value).\n" +
            "    if (this == null)\n" +
            "    {\n" +
            "        throw new TypeError('\"this\" is null or not defined');\n" +
            "    }\n\n" +
            "    var o = Object(this);\n\n" +
            "    // 2. Let len be ? ToLength(? Get(O, \"length\")).\n" +
            "    var len = o.length >>> 0;\n\n" +
            "    // 3. If IsCallable(predicate) is false, throw a TypeError exception.\n" +
            "    if (typeof predicate !== 'function')\n" +
            "    {\n" +
            "        throw new TypeError('predicate must be a function');\n" +
            "    }\n\n" +
            "    // 4. If thisArg was supplied, let T be thisArg; else let T be undefined.\n" +
            "    var thisArg = arguments[1];\n\n" +
            "    // 5. Let k be 0.\n" +
            "    var k = 0;\n\n" +
            "    // 6. Repeat, while k < len\n" +
            "    while (k < len)\n" +
            "    {\n" +
            "        // a. Let Pk be ! ToString(k).\n" +
            "        // b. Let kValue be ? Get(O, Pk).\n" +
            "        // c. Let testResult be ToBoolean(? Call(predicate, T, « kValue, k, O »)).\n" +
            "        // d. If testResult is true, return k.\n" +
            "        var kValue = o[k];\n" +
            "        if (predicate.call(thisArg, kValue, k, o))\n" +
            "        {\n" +
            "            return k;\n" +
            "        }\n" +
            "        // e. Increase k by 1.\n" +
            "        k++;\n" +
            "    }\n\n" +
            "    // 7. Return -1.\n" +
            "    return -1;\n" +
            "}\n" +
            "});\n}\n\n" +
            // Array.prototype.includes
            "// https://tc39.github.io/ecma262/#sec-array.prototype.includes\n" +
            "if (!Array.prototype.includes) {\n" +
            "Object.defineProperty(Array.prototype, 'includes', {\n" +
            "value: function(searchElement, fromIndex)\n" +
            "{\n\n" +
            "    if (this == null)\n" +
            "    {\n" +
            "        throw new TypeError('\"this\" is null or not defined');\n" +
            "    }\n\n" +
            "    // 1. Let O be ? ToObject(this value).\n" +
            "    var o = Object(this);\n\n" +
            "    // 2. Let len be ? ToLength(? Get(O, \"length\")).\n" +
            "    var len = o.length >>> 0;\n\n" +
            "    // 3. If len is 0, return false.\n" +
            "    if (len === 0)\n" +
            "    {\n" +
            "        return false;\n" +
            "    }\n\n" +
            "    // 4. Let n be ? ToInteger(fromIndex).\n" +
            "    //    (If fromIndex is undefined, this step produces the value 0.)\n" +
            "    var n = fromIndex | 0;\n\n" +
            "    // 5. If n ≥ 0, then\n" +
            "    //  a. Let k be n.\n" +
            "    // 6. Else n < 0,\n" +
            "    //  a. Let k be len + n.\n" +
            "    //  b. If k < 0, let k be 0.\n" +
            "    var k = Math.max(n >= 0 ? n : len - Math.abs(n), 0);\n\n" +
            "    function sameValueZero(x, y)\n" +
            "    {\n" +
            "        return x === y || (typeof x === 'number' && typeof y === 'number' && isNaN(x) && isNaN(y));\n" +
            "    }\n\n" +
            "    // 7. Repeat, while k < len\n" +
            "    while (k < len)\n" +
            "    {\n" +
            "        // a. Let elementK be the result of ? Get(O, ! ToString(k)).\n" +
            "        // b. If SameValueZero(searchElement, elementK) is true, return true.\n" +
            "        if (sameValueZero(o[k], searchElement))\n" +
            "        {\n" +
            "            return true;\n" +
            "        }\n" +
            "        // c. Increase k by 1. \n" +
            "        k++;\n" +
            "    }\n\n" +
            "    // 8. Return false\n" +
            "    return false;\n" +
            "}\n" +
            "});\n}";
    }
}
