using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PacketParser.Entities
{
    [Serializable]
    public class WebSmsParser
    {
        public Guid Guid { get; set; }
        public List<string> RegexNumbers { get; set; }
        public bool IsReception { get; set; }
        public string StrRegex { get; set; }
        public string BankName { get; set; }

        /// <summary>
        /// System.Text.Json skips this both ways, so it is false after loading.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }
    }
}
