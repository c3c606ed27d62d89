// Replaces SmartLocalization 2.x's LanguageManager (a small working replacement): reads its languages from Resources text files.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    /// <summary>
    /// Resources/SmartLocalizationLanguage/Languages.txt lists the supported languages, one
    /// "code=englishName" a line. Each language has Resources/SmartLocalizationLanguage/Language.code.txt,
    /// one "key=value" a line; blank lines and lines starting with '#' are skipped.
    /// </summary>
    public class LanguageManager
    {
        private const string Folder = "SmartLocalizationLanguage/";
        private const string DefaultLanguage = "en-US";

        private static LanguageManager instance;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public event ChangeLanguageEventHandler OnChangeLanguage;

        private readonly List<SmartCultureInfo> supportedLanguages = new List<SmartCultureInfo>();
        private Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>The language loaded now, or null when none is.</summary>
        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        private LanguageManager()
        {
            foreach (KeyValuePair<string, string> pair in ReadPairs(Folder + "Languages"))
            {
                supportedLanguages.Add(new SmartCultureInfo(pair.Key, pair.Value));
            }
            SmartCultureInfo first = Find(DefaultLanguage);
            if (first == null && supportedLanguages.Count > 0)
            {
                first = supportedLanguages[0];
            }
            if (first != null)
            {
                Load(first);
            }
        }

        public int NumberOfSupportedLanguages
        {
            get { return supportedLanguages.Count; }
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return new List<SmartCultureInfo>(supportedLanguages);
        }

        /// <summary>The supported language whose englishName is Application.systemLanguage, or null.</summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            string deviceLanguage = Application.systemLanguage.ToString();
            foreach (SmartCultureInfo culture in supportedLanguages)
            {
                if (culture.englishName == deviceLanguage)
                {
                    return culture;
                }
            }
            return null;
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            if (culture == null)
            {
                Debug.LogError("SmartLocalization: ChangeLanguage(null)");
                return;
            }
            ChangeLanguage(culture.languageCode);
        }

        /// <summary>Loads a supported language and raises OnChangeLanguage; an unsupported code is logged and changes nothing.</summary>
        public void ChangeLanguage(string languageCode)
        {
            SmartCultureInfo culture = Find(languageCode);
            if (culture == null)
            {
                Debug.LogError("SmartLocalization: language not supported: " + languageCode);
                return;
            }
            Load(culture);
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        public List<string> GetAllKeys()
        {
            return new List<string>(values.Keys);
        }

        /// <summary>The font whose Resources path is the value of key in the current language, or null when the key is missing.</summary>
        public Font GetFont(string key)
        {
            string path;
            if (!values.TryGetValue(key, out path))
            {
                return null;
            }
            return Resources.Load<Font>(path);
        }

        private SmartCultureInfo Find(string languageCode)
        {
            foreach (SmartCultureInfo culture in supportedLanguages)
            {
                if (culture.languageCode == languageCode)
                {
                    return culture;
                }
            }
            return null;
        }

        private void Load(SmartCultureInfo culture)
        {
            values = ReadPairs(Folder + "Language." + culture.languageCode);
            CurrentlyLoadedCulture = culture;
        }

        private static Dictionary<string, string> ReadPairs(string resourcePath)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(resourcePath);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                return pairs;
            }
            foreach (string rawLine in asset.text.Split('\n'))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                int equals = line.IndexOf('=');
                if (equals <= 0)
                {
                    continue;
                }
                pairs[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
            return pairs;
        }
    }
}
