/*
 * Holds the game's current language and its translation table for the localized components. The
 * MonoBehaviour only picks a starting language in Awake. The state lives in the static nested
 * instance, whose GlobalLanguage setter reloads the text table and default fonts and then raises
 * OnGlobalLanguageChange, which the Trans components subscribe to. Files, fonts and per-language
 * arrays are reached by casting LanguageType to int, so the enum, languageDataFile and those
 * arrays must stay in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class TransLanguageManager : MonoBehaviour {

    public const int languageCount = 5;
    const string PlPref_LastGlobalLanguage = "LastGlobalLanguage";

    public class BundleData
    {
        public string CommonBundleName = string.Empty;
        public string languageType = string.Empty;
        public string BundleName = string.Empty;

        /// <summary>
        /// Parses languageType by enum name: for example, "CHN" gives LanguageType.CHN, and a
        /// string that matches no name makes Enum.Parse throw.
        /// </summary>
        public LanguageType _LanguageType
        {
            get {
                return (LanguageType)System.Enum.Parse(typeof(TransLanguageManager.LanguageType),languageType); }
        }
    }

    public enum LanguageType
    {
        KOR = 0,
        JPN = 1,
        THA = 2,
        CHN = 3,
        ENG = 4,
    }

    /// <summary>
    /// File names of the text tables, matched to LanguageType by numeric value; for example, ENG =
    /// 4 loads lang_eng.
    /// </summary>
    public enum languageDataFile
    {
        lang_kor = 0,
        lang_jpn = 1,
        lang_tha = 2,
        lang_chn = 3,
        lang_eng = 4,
    }

    public static instance Instance = new instance();

    public LanguageType globalLanguage;
    private const string BundleDataFile = "";

    public bool UseDeviceLanguage = true;

    /// <summary>
    /// Built from the enum name; for example, JPN gives "global/res/JPN/".
    /// </summary>
    public static string resPath
    {
        get { return string.Format("global/res/{0}/", Instance.GlobalLanguage.ToString()); }
    }

    public static string dataPath
    {
        get { return string.Format("global/data/{0}/", Instance.GlobalLanguage.ToString()); }
    }

    void Awake()
    {
        // Any system language not listed here, Korean included, falls to ENG. With
        // UseDeviceLanguage off, the inspector value of globalLanguage is used instead.
        if (UseDeviceLanguage)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    globalLanguage = LanguageType.THA;
                    break;
                case SystemLanguage.ChineseSimplified:
                    globalLanguage = LanguageType.CHN;
                    break;
                case SystemLanguage.Japanese:
                    globalLanguage = LanguageType.JPN;
                    break;
                case SystemLanguage.English:
                default:
                    globalLanguage = LanguageType.ENG;
                    break;
            }
        }

        Instance.GlobalLanguage = globalLanguage;
    }

    public class instance
    {

        private const string commonDataPath = "global/language/";

        public event UnityAction<LanguageType> OnGlobalLanguageChange;


        LanguageType _GlobalLanguage;

        public Dictionary<string, TransLanguage.TranslateData> textDataTable = null;
        private GameObject[] defaultFonts;

		public LanguageType GlobalLanguage
		{
			get { return _GlobalLanguage; }
			// Every set reloads the data and fires the event, even when the value is unchanged.
			set
			{
				_GlobalLanguage = value;
				Init(_GlobalLanguage);
				if (OnGlobalLanguageChange != null)
					OnGlobalLanguageChange(_GlobalLanguage);
			}
		}
		
        public void Init(LanguageType language)
        {
            Debug.Log(PlayerPrefs.GetString(PlPref_LastGlobalLanguage, string.Empty));

            string str = PlayerPrefs.GetString(PlPref_LastGlobalLanguage, string.Empty);

            // The last language is kept in PlayerPrefs, so loaded bundles are unloaded and the
            // download cache is cleared only when the language differs from the stored one,
            // including across sessions.
            if (!str.Equals(language.ToString()))
            {
                if (Singleton<AdvancedBundleManager>.Instance.buildStatesCount > 0)
                {
					Singleton<AdvancedBundleManager>.Instance.UnloadAll(false);
                }

                Caching.CleanCache();
                PlayerPrefs.SetString(PlPref_LastGlobalLanguage, language.ToString());
            }

            // The table is cleared and refilled in place, so anyone holding the old reference sees
            // the new language.
            if (textDataTable == null)
                textDataTable = new Dictionary<string, TransLanguage.TranslateData>();
            else
                textDataTable.Clear();

         	// For example, JPN reads "global/language/lang_jpn". A duplicate key makes
         	// Dictionary.Add throw.
         	languageDataFile file = (languageDataFile)(int)language;

            List<TransLanguage.TranslateData> tmpList1 = XmlParser.Read<TransLanguage.TranslateData>(commonDataPath + file.ToString(), false, false);
                
            for (int i = 0; i < tmpList1.Count; i++)
            {
                textDataTable.Add(tmpList1[i].key, tmpList1[i]);
            }

            defaultFonts = new GameObject[TransLanguageManager.languageCount];
            
            // Copies the first languageCount font objects from the DefaultFonts component of the
            // "DefaultFonts" resource.
            DefaultFonts data = Resources.Load<DefaultFonts>("DefaultFonts");

			for (int i = 0; i < TransLanguageManager.languageCount; i++) {
				defaultFonts[i] = data.fontObjects [i];
			}
        }

		public string getTranslateText (string key)
		{
			if (textDataTable == null)
				Init (_GlobalLanguage);
		
            if (textDataTable.ContainsKey(key))
            {
				return textDataTable[key].text;
            }

            return string.Empty;
		}

        public Dictionary<string, TransLanguage.TranslateData> getTextDataTable()
        {
            if (textDataTable == null)
			Init(_GlobalLanguage);

            return textDataTable;
        }

        /// <summary>
        /// For any language other than the global one, builds a fresh table from XML on every call
        /// and does not cache it. The global language returns the shared table.
        /// </summary>
        public Dictionary<string, TransLanguage.TranslateData> getTextDataTable(LanguageType language)
        {
            if (language != _GlobalLanguage)
            {
                Dictionary<string, TransLanguage.TranslateData> tmpDictionary = new Dictionary<string, TransLanguage.TranslateData>();

                languageDataFile file = (languageDataFile)(int)language;

                List<TransLanguage.TranslateData> tmpList1 = XmlParser.Read<TransLanguage.TranslateData>(commonDataPath + file.ToString(), false, false);

                for (int i = 0; i < tmpList1.Count; i++)
                {
                    if (tmpDictionary.ContainsKey(tmpList1[i].key))
                    {
                        Debug.Log("Already contains key : " + tmpList1[i].key);
                    }
                    tmpDictionary.Add(tmpList1[i].key, tmpList1[i]);
                }
                
                return tmpDictionary;
            }

            if (textDataTable == null)
			Init(_GlobalLanguage);

            return textDataTable;
        }

		/// <summary>
		/// Returns the font object for the language's slot, running Init first if the fonts have
		/// not been loaded.
		/// </summary>
		public GameObject getDefaultFont (LanguageType language)
		{
			if (defaultFonts == null) {
				Init (_GlobalLanguage);
			}
			return defaultFonts [(int)language];
		}

        void UnloadGlobalBundles()
        {
        }
    }
}
