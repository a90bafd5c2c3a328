namespace PacketParser.Assistance.MultiLingual
{
    /// <summary>
    /// One key/value row of a translation file, read from a "key,value" CSV line. The value is
    /// everything after the first comma, so it may itself hold commas.
    /// </summary>
    internal class Language : ILanguage
    {
        public string KeyLang { get; set; }
        public string ValueLang { get; set; }

        public Language(string csvLine)
        {
            if (string.IsNullOrEmpty(csvLine))
                return;
            int comma = csvLine.IndexOf(',');
            if (comma < 0)
            {
                KeyLang = csvLine.Trim();
                ValueLang = "";
                return;
            }
            KeyLang = csvLine.Substring(0, comma).Trim();
            ValueLang = csvLine.Substring(comma + 1).Trim();
        }
    }
}
