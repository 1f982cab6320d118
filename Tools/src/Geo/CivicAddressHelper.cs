/*
 * Joins the non-empty city, state, country and postal code of an address, in that order, with a
 * given separator.
 */
using System;
using System.Text;
using Windows.Devices.Geolocation;

namespace Tools.Geo
{
    public static class CivicAddressHelper
    {
        public static string FormatAll(CivicAddress address, string separator)
        {
            var sb = new StringBuilder();
            AppendIfPresent(address.City, sb);
            AppendIfPresent(address.State, sb);
            AppendIfPresent(address.Country, sb);
            AppendIfPresent(address.PostalCode, sb);
            // Each part is followed by a newline, and every newline then becomes the separator, so
            // the result ends with one: city "A", country "B" and separator ", " give "A, B, ". A
            // newline inside a part is replaced as well.
            return sb.ToString().Replace(Environment.NewLine, separator);
        }

        private static void AppendIfPresent(string part, StringBuilder builder)
        {
            if (!String.IsNullOrEmpty(part)) builder.AppendLine(part);
        }
    }
}
