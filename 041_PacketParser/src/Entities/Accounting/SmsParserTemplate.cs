/*
 * Holds one SMS parsing template, with an id, a sample message, a bank name, regex strings and a
 * reception flag.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.Accounting
{
    public class SmsParserTemplate
    {
        public System.Guid Guid { get; set; }
        public string sampleSms { get; set; }
        public string BankName { get; set; }
        /// <summary>
        /// Marked obsolete with error set to true, so any code that still reads or writes it fails
        /// to compile. RegexNumbers replaces it.
        /// </summary>
        [System.Obsolete("please use from RegexNumbers", true)]
        public string RegexNumber { get; set; }
        public List<string> RegexNumbers { get; set; }
        public bool IsReception { get; set; }
        public string StrRegex { get; set; }
    }
}
