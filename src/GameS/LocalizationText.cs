/*
 * Keyed entry with one string per GameLanguage member, Ru and Eng, plus a serializable array
 * wrapper.
 */
namespace GameS
{
    [System.Serializable]
    public struct LocalizationText
    {
        public string Key;
        public string Ru;
        public string Eng;
    }

    [System.Serializable]
    public struct LocalizationTextBase
    {
        public LocalizationText[] localizationTextBase;
    }
}
