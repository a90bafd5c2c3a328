/*
 * Holds an error reply made of a numeric code, a message and detail strings.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.Sms
{
    public class SepahanErorr
    {
        public int code { get; set; }
        public string message { get; set; }
        public List<string> details { get; set; }
    }
}
