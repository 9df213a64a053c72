/*
 * Awake parses the file once; each lookup scans the entries in order and takes the first matching
 * key, giving its Ru text when the game language is Ru and its Eng text otherwise.
 */
using System.IO;
using UnityEngine;

namespace GameS
{
    // Texts by key in the chosen language, read from StreamingAssets/Localization.json.
    public class LocalizationManager : MonoBehaviour
    {
        public static LocalizationManager Instance;
        private LocalizationTextBase textBase;

        private void Awake()
        {
            Instance = this;
            textBase = JsonUtility.FromJson<LocalizationTextBase>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Localization.json")));
        }

        public string GetTextByKey(string key)
        {
            foreach (LocalizationText text in textBase.localizationTextBase)
            {
                if (text.Key == key)
                    return GameSettingsManager.currentGameLanguage == GameLanguage.Ru ? text.Ru : text.Eng;
            }
            // An unknown key gives an empty string, not null.
            return string.Empty;
        }
    }
}
