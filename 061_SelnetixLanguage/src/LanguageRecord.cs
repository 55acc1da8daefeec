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
        /// The setter is internal: only this assembly may change a record's key.
        /// </summary>
        public LanguageType Key { get; internal set; }

        public string Value { get; private set; }
    }
}
