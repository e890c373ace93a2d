// Stand-in for the SmartLocalization plug-in: the language manager on its own GameObject, reading
// key=value lines from Resources/Localization/<language code>.txt.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager _instance;
        Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                return _instance;
            }
        }

        public void ChangeLanguage(string languageCode)
        {
            TextAsset texts = Resources.Load<TextAsset>("Localization/" + languageCode);
            _texts = texts.text.Split('\n').Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1).TrimEnd('\r'));
        }

        /// <summary>The text for the key in the current language, or null.</summary>
        public string GetTextValue(string key)
        {
            string text;
            return key != null && _texts.TryGetValue(key, out text) ? text : null;
        }
    }
}
