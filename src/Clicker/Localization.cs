/*
 * Loads a tab-separated string table from a Resources text asset into one dictionary per supported
 * language, and serves lookups from whichever dictionary is active. Init maps device languages to
 * the supported set, runs Load, then selects the device language. Load must run first, because
 * SetLanguage reads the tables it builds. SetLanguage swaps the active table and raises
 * OnLanguageChanged, and every Get variant reads only that table.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Clicker
{
    public class Localization : MonoBehaviour
    {
        public enum PseudoLanguage
        {
            Unknown, English, Russian, SpanishLAT, SpanishUA, PortugueseEU, PortugueseBR, French, German, Japanese, Korean, ChineseTW, ChineseCN
        }
        private const string TAG = "%tag";
        private LangData lang;
        private PseudoLanguage currentLang;
        /// <summary>
        /// Device languages with no entry here fall back to English in InitLang.
        /// </summary>
        private Dictionary<SystemLanguage, PseudoLanguage> conformity = new Dictionary<SystemLanguage, PseudoLanguage>();
        private Dictionary<PseudoLanguage, LangData> langs = new Dictionary<PseudoLanguage, LangData>();
        /// <summary>
        /// Parallel to languages: GetLocale takes the entry at the same position that a language
        /// has in that list.
        /// </summary>
        public readonly List<String> locales = new List<String>()
        {
            "ru", "en", "es-eu", "es-la", "pt-eu", "pt-br", "fr", "de",	"ja", "ko", "zh-s", "zh-t"
        };
        /// <summary>
        /// This order is also the column order of the table file, so column 1 fills the first
        /// entry, column 2 the second, and so on. It also sets each language's GetIndex value.
        /// </summary>
        public readonly List<PseudoLanguage> languages = new List<PseudoLanguage>() 
            { PseudoLanguage.Russian, PseudoLanguage.English, PseudoLanguage.SpanishUA, PseudoLanguage.SpanishLAT, PseudoLanguage.PortugueseEU, PseudoLanguage.PortugueseBR, PseudoLanguage.French, PseudoLanguage.German, PseudoLanguage.Japanese, PseudoLanguage.Korean, PseudoLanguage.ChineseCN, PseudoLanguage.ChineseTW };

        public List<PseudoLanguage> Languages { get { return languages; } }
        public PseudoLanguage CurrentLang { get { return currentLang; } }
        public void Init()
        {
            conformity.Add(SystemLanguage.Russian, PseudoLanguage.Russian);

            conformity.Add(SystemLanguage.English, PseudoLanguage.English);

            conformity.Add(SystemLanguage.Spanish, PseudoLanguage.SpanishUA);

            conformity.Add(SystemLanguage.Portuguese, PseudoLanguage.PortugueseEU);

            conformity.Add(SystemLanguage.French, PseudoLanguage.French);

            conformity.Add(SystemLanguage.German, PseudoLanguage.German);
            
            conformity.Add(SystemLanguage.Japanese, PseudoLanguage.Japanese);

            conformity.Add(SystemLanguage.Korean, PseudoLanguage.Korean);

            conformity.Add(SystemLanguage.Chinese, PseudoLanguage.ChineseCN);
            
            conformity.Add(SystemLanguage.ChineseSimplified, PseudoLanguage.ChineseCN);
            
            conformity.Add(SystemLanguage.ChineseTraditional, PseudoLanguage.ChineseTW);

            Load("Localizations/localization", () => { });

            InitLang(Application.systemLanguage);
        }

        public void InitLang(SystemLanguage lang)
        {
            // Any device language missing from conformity falls back to English; for example,
            // Italian resolves to English.
            if (!conformity.ContainsKey(lang)) { lang = SystemLanguage.English; }
            InitLang(conformity[lang]);
        }
        public void InitLang(PseudoLanguage lang)
        {
            // Values outside languages, such as Unknown, fall back to English.
            if (!languages.Contains(lang)) { lang = PseudoLanguage.English; }
            SetLanguage(lang);
        }

        public delegate void LocalizationHandler();

        /// <summary>
        /// Starts with an empty delegate, so SetLanguage can raise it without a null check.
        /// </summary>
        public event LocalizationHandler OnLanguageChanged = delegate { };

        public PseudoLanguage GetLanguage()
        {
            return lang.sysLang;
        }

        public int GetIndex(PseudoLanguage lang)
        {
            return langs[lang].index;
        }

        public string GetLocale(PseudoLanguage lang)
        {
            return locales[languages.IndexOf(lang)];
        }

        public void SetLanguage(PseudoLanguage newLang)
        {
            currentLang = newLang;
            lang = langs[newLang];

            OnLanguageChanged();

        }

        public bool Has(string key)
        {
            return (lang.cues.ContainsKey(key));
        }

        /// <summary>
        /// Returns one string per key, in the same order. A missing key logs an error and
        /// contributes the key itself, so the result always has key.Length entries.
        /// </summary>
        public List<string> GetArray(string[] key)
        {
            List<string> result = new List<string>();
            for (int i = 0; i < key.Length; i++)
            {
                CueData cue;
                if (lang.cues.TryGetValue(key[i], out cue))
                {
                    result.Add(cue.value);
                    continue;
                }
                Debug.LogError("Localization.Get: not found value for key=" + key[i]);
                result.Add(key[i]);
            }
            return result;
        }

        public string Get(string key)
        {
            CueData cue;
            if (lang.cues.TryGetValue(key, out cue))
            {
                return cue.value;
            }
            Debug.LogError("Get key 1"+key);
            Debug.LogError("Localization.Get: not found value for key=" + key);
            return key;
        }

        public string Get(string key, params string[] tags)
        {
            // Unlike Get(key), a missing key throws KeyNotFoundException here.
            string value = lang.cues[key].value;
            // Tags are replaced from last to first because "%tag" is a prefix of "%tag2". With
            // tags {"A","B"}, "%tag2" becomes B first and then "%tag" becomes A; the other order
            // would turn "%tag2" into "A2". Index 0 uses the bare "%tag", and index i uses "%tag"
            // followed by i+1.
            for (int i = tags.Length - 1; i >= 0; i--)
            {
                string tag = (i == 0) ? TAG : TAG + (i + 1);
                value = value.Replace(tag, tags[i]);
            }
            return value;
        }

        public void Load(string locPath, Action callback)
        {
            TextAsset locs = Resources.Load<TextAsset>(locPath);
            // On a missing asset the callback still runs and the existing tables are left
            // untouched.
            if (locs == null)
            {
                Debug.Log("Localization Load Failed :: can't load file " + locPath);
                callback();
                return;
            }
            string data = locs.text;
            Resources.UnloadAsset(locs);

            // Rebuilds one empty table per language, indexed by its position in languages. The
            // first language becomes active before any rows are read.
            langs.Clear();

            int idx = 0;
            foreach (PseudoLanguage lang in languages)
            {
                langs.Add(lang, new LangData(idx, lang));
                idx++;
            }

            lang = langs[languages[0]];

            string[] rows = data.Split('\n');
            // Row 0 is a header and is skipped. "<newline>" placeholders become real line breaks
            // before the row is split.
            for (int i = 1; i < rows.Length; i++)
            {
                rows[i] = rows[i].Replace("<newline>", "\n");
                // Trim also removes a trailing '\r' and any trailing tabs, so empty cells at the
                // end of a row add no entry for their languages. An empty row yields one empty
                // column and adds nothing.
                string[] cols = rows[i].Trim().Split('\t');
                if (cols.Length == 0) continue;

                string key = cols[0];

                // Columns past languages.Count + 1 are ignored. A row with a key and three values
                // fills only Russian, English and SpanishUA. A key repeated in the file makes
                // Dictionary.Add throw ArgumentException.
                for (int colIdx = 1, l = Math.Min(cols.Length, languages.Count + 1); colIdx < l; colIdx++)
                {
                    langs[languages[colIdx - 1]].cues.Add(key, new CueData(key, cols[colIdx]));
                }

            }

            callback();
        }

        /// <summary>
        /// One language's table: its position in languages and its key-to-text entries.
        /// </summary>
        private class LangData
        {
            public int index;
            public PseudoLanguage sysLang;
            public Dictionary<string, CueData> cues = new Dictionary<string, CueData>();
            public LangData(int index, PseudoLanguage lang)
            {
                this.index = index;
                sysLang = lang;
            }
        }

        private class CueData
        {
            public string key;
            public string value;

            public CueData(string _key, string _value)
            {
                key = _key;
                value = _value;
            }
        }

    }


}
