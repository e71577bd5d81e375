// Stand-in for the I2 Localization package's LocalizationManager and eTermType (the package's data classes
// stand in src/I2/Loc/Localization.cs). Languages: those LanguagePopup offers. No term sources ship: a term
// translates to itself.
using System.Collections.Generic;
using System.Linq;

namespace I2.Loc
{
    public enum eTermType { Text }

    public static class LocalizationManager
    {
        static readonly Dictionary<string, string> languages = new Dictionary<string, string>
        {
            { "English (United States)", "en-US" }, { "Japanese", "ja" }, { "Chinese (Taiwan)", "zh-TW" },
        };
        static string current = "Japanese";

        public static string CurrentLanguage
        {
            get { return current; }
            set { if (languages.ContainsKey(value)) current = value; }
        }
        public static string CurrentLanguageCode
        {
            get { return languages[current]; }
            set { var l = languages.FirstOrDefault(p => p.Value == value); if (l.Key != null) current = l.Key; }
        }
        public static bool HasLanguage(string language) { return languages.ContainsKey(language); }
        public static string GetTermTranslation(string term) { return term; }
    }
}
