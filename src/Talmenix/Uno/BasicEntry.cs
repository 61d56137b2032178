using System.Globalization;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Basic facts about the running app, reached through LazyEasyAccess&lt;BasicEntry&gt;.Ins.
    /// </summary>
    public class BasicEntry
    {
        /// <summary>
        /// The app language from the system's UI culture: "zh" for simplified Chinese, "zht" for
        /// traditional Chinese (zh-Hant, or zh-TW/HK/MO without zh-Hans), otherwise the two-letter
        /// ISO code, with "en" when the culture is the invariant one.
        /// </summary>
        public string GetLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string code = culture.TwoLetterISOLanguageName;
            if (code == "zh")
            {
                string name = culture.Name;
                if (name.Contains("Hans"))
                {
                    return "zh";
                }
                if (name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO"))
                {
                    return "zht";
                }
                return "zh";
            }
            if (culture.Equals(CultureInfo.InvariantCulture))
            {
                return "en";
            }
            return code;
        }

        public bool IsDebugBuild()
        {
            return Debug.isDebugBuild;
        }
    }
}
