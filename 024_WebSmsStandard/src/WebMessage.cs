using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebSmsStandard
{
    /// <summary>
    /// A text for the web provider and the numbers it goes to: SmsSender and SMSSender send the text
    /// once to each number of Mobiles.
    /// </summary>
    public class WebMessage
    {
        public string Message { get; set; }
        /// <summary>The text under the name SmsSender gives it.</summary>
        public string Caption { get => Message; set => Message = value; }
        /// <summary>The receivers as typed, separated as DeliveryRequest's SmsId is.</summary>
        public string Numbers { get; set; }
        [JsonIgnore]
        public IEnumerable<string> Mobiles => Numbers == null ? new string[0] : PacketParser.Text.SplitString(Numbers, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
    }
}
