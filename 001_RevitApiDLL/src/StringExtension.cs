/*
 * String extensions for formatting and translating text. F wraps string.Format, and on a bad
 * format string it logs the exception and returns the text prefixed with "!!Format!! " instead of
 * throwing. T looks the text up in Dic, keyed first by the source text and then by culture name,
 * and falls back to the text itself.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace RevitApiDLL
{
    public static class StringExtension
    {
        static Logger Log = Logger.GetChannel("StringExtension", eLogLevel.Warning);
        static Dictionary<string,Dictionary<string,string>> Dic = new Dictionary<string, Dictionary<string, string>>();
        public static string F(this string str, params object[] args)
        {
            try
            {
                return string.Format(str, args);
            }
            catch (Exception e)
            {
                Log.Exception("Format error:" + str, e);
                return "!!Format!! " + str;
            }
        }

        public static bool LoadTextDictionary(string filename)
        {
            return true;
        }

        /// <summary>
        /// Tries the full culture name such as "hu-HU", then the two-letter language "hu", then
        /// "en". With no match the original string is returned.
        /// </summary>
        public static string T(this string str, System.Globalization.CultureInfo resourceCulture = null)
        {
            if (resourceCulture == null) resourceCulture = System.Globalization.CultureInfo.CurrentCulture;
            if (Dic.ContainsKey(str))
            {
                var pdic = Dic[str];
                if (pdic.ContainsKey(resourceCulture.Name)) return pdic[resourceCulture.Name];
                if (pdic.ContainsKey(resourceCulture.TwoLetterISOLanguageName))
                    return pdic[resourceCulture.TwoLetterISOLanguageName];
                if (pdic.ContainsKey("en")) return pdic["en"];
            }
            return str;
        }

        /// <summary>
        /// An unknown or null culture name makes the CultureInfo constructor throw, and the catch
        /// falls back to the current culture.
        /// </summary>
        public static string T(this string str, string langXX)
        {
            try
            {
                return str.T(new System.Globalization.CultureInfo(langXX));
            }
            catch
            {
                return str.T((System.Globalization.CultureInfo)null);
            }
        }
    }
}
