using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrano.CommonUtilities.Net
{
    /// <summary>
    /// Builds the query part of a request URL.
    /// </summary>
    public static class HttpQueryHelper
    {
        /// <summary>
        /// Returns "?k1=v1&amp;k2=v2" in the dictionary's order, with keys and values URI-escaped;
        /// an empty dictionary gives an empty string, so the result can be appended to a URL as is.
        /// </summary>
        public static string ParseToQueryString(IDictionary<string, object> query)
        {
            if (query.Count == 0) { return string.Empty; }

            return "?" + string.Join("&", query.Select(pair =>
                $"{Uri.EscapeDataString(pair.Key)}={Uri.EscapeDataString(pair.Value.ToString())}"));
        }
    }
}
