/*
 * The game's texts by key. The language comes from the saved "Language" locale, else from the
 * device; setting CurrentSystemLanguage switches locale. No text table ships with the game, so a
 * key reads as itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Core
{
    public class Localization : MonoSingleton<Localization>
    {
        private const string DEFAULT_LOCALE = "en";

        private static readonly Dictionary<SystemLanguage, string> ISO = new Dictionary<SystemLanguage, string>
        {
            { SystemLanguage.English, "en" },
            { SystemLanguage.Russian, "ru" },
            { SystemLanguage.Ukrainian, "uk" },
            { SystemLanguage.German, "de" },
            { SystemLanguage.French, "fr" },
            { SystemLanguage.Spanish, "es" },
            { SystemLanguage.Italian, "it" },
            { SystemLanguage.Portuguese, "pt" },
            { SystemLanguage.Turkish, "tr" },
            { SystemLanguage.Polish, "pl" },
            { SystemLanguage.Dutch, "nl" },
            { SystemLanguage.Japanese, "ja" },
            { SystemLanguage.Korean, "ko" },
            { SystemLanguage.Chinese, "zh" },
        };

        private SystemLanguage _currentSystemLanguage = SystemLanguage.English;

        /// <summary>
        /// Two-letter code of the current language, e.g. "ru"; "en" for a language without one.
        /// </summary>
        public string locale { get; private set; }

        public SystemLanguage CurrentSystemLanguage
        {
            get { return _currentSystemLanguage; }
            set
            {
                _currentSystemLanguage = value;
                string iso;
                locale = ISO.TryGetValue(value, out iso) ? iso : DEFAULT_LOCALE;
            }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            CurrentSystemLanguage = Application.systemLanguage;
            string saved = PlayerPrefs.GetString("Language", string.Empty);
            foreach (KeyValuePair<SystemLanguage, string> pair in ISO)
            {
                if (pair.Value == saved)
                    CurrentSystemLanguage = pair.Key;
            }
        }

        public string GetValueByKey(string key)
        {
            return key;
        }

        /// <summary>
        /// The default store price text of a product id for the current locale; without a table
        /// it is the id itself.
        /// </summary>
        public string GetValueByISO(string key)
        {
            return key;
        }
    }
}
