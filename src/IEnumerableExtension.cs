/*
 * Copies any sequence into a new List in enumeration order; a null collection throws once the
 * foreach starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class IEnumerableExtension
{
    public static List<T> ToList<T>(this IEnumerable<T> collection)
    {
        var results = new List<T>();

        foreach (var item in collection)
        {
            results.Add(item);
        }

        return results;
    }
}
