/*
 * Reads mod settings from a string dictionary shared through the current AppDomain under
 * "agd.options". Each setting is looked up by "modId.id" and turned into a typed value, with a
 * caller-given fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Debug = UnityEngine.Debug;

namespace AGDKit
{
    public static class ModOptions
    {
        static Dictionary<string, string> Map => AppDomain.CurrentDomain.GetData("agd.options") as Dictionary<string, string>;

        /// <summary>
        /// Returns 0 when the "agd.options.v" slot is unset or holds anything other than a boxed
        /// int.
        /// </summary>
        public static int Version => AppDomain.CurrentDomain.GetData("agd.options.v") is int v ? v : 0;

        public static string Raw(string modId, string id)
        {
            // A missing map and a missing key both give null, which the typed readers treat as
            // "use the fallback".
            return Map != null && Map.TryGetValue(modId + "." + id, out var s) ? s : null;
        }

        public static float Float(string modId, string id, float fallback)
        {
            var raw = Raw(modId, id);
            return raw != null && float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : fallback;
        }

        public static int Int(string modId, string id, int fallback)
        {
            // Math.Round rounds halves to even, so "2.5" gives 2 and "3.5" gives 4.
            return (int)Math.Round(Float(modId, id, fallback));
        }

        public static bool Bool(string modId, string id, bool fallback)
        {
            var raw = Raw(modId, id);
            // Only the exact lowercase text "true" reads as true; a present "True" or "1" gives
            // false, not the fallback.
            return raw != null ? raw == "true" : fallback;
        }

        public static string Str(string modId, string id, string fallback)
        {
            return Raw(modId, id) ?? fallback;
        }
    }
}
