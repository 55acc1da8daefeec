namespace Selnetix.Language
{
    public class LanguageRecord
    {
        public LanguageRecord(LanguageType key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        /// <summary>
        /// The setter is internal so that LanguageManager.InitLanguage can repoint the current
        /// record at another language.
        /// </summary>
        public LanguageType Key { get; internal set; }

        public string Value { get; private set; }
    }
}
