// Replaces SmartLocalization 2.x's SmartCultureInfo (a small working replacement): one supported language.
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        /// <summary>The code the language file is named after, e.g. "en-US".</summary>
        public string languageCode;
        /// <summary>The name Application.systemLanguage gives for it, e.g. "English".</summary>
        public string englishName;

        public SmartCultureInfo(string languageCode, string englishName)
        {
            this.languageCode = languageCode;
            this.englishName = englishName;
        }

        public override string ToString()
        {
            return languageCode + " (" + englishName + ")";
        }
    }
}
