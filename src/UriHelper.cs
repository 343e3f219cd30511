/*
 * An extension that turns a URI's query string into a name-to-value dictionary. Pairs are split on
 * & or ;, and repeated names join their values with commas. Values are not URL-decoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class UriHelper
{
    public static Dictionary<string, string> DecodeQueryParameters(this Uri uri)
    {
        if (uri == null)
            throw new ArgumentNullException("uri");

        // An empty query gives an empty dictionary instead of passing through the parsing chain.
        if (uri.Query.Length == 0)
            return new Dictionary<string, string>();

        // Empty pieces are dropped and any extra '=' signs are rejoined into the value. For
        // example, "?a=1&a=2&b=x=y&c" gives a "1,2", b "x=y" and c "", while "a=" also yields an
        // empty value.
        return uri.Query.TrimStart('?')
                    .Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(parameter => parameter.Split(new[] { '=' },StringSplitOptions.RemoveEmptyEntries))
                    .GroupBy(parts => parts[0],
                             parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1)
                                                        : (parts.Length > 1 ? parts[1] : ""))
                    .ToDictionary(grouping => grouping.Key,
                                grouping => string.Join(",", grouping));
    }
}
