/*
 * Holds one contextGuid string, which starts as an empty string rather than null.
 */
using PacketParser.Payamak.Entities;

namespace PayamakUi.Classes.Entities
{
    public class AppHubResults
    {
        public string contextGuid { get; set; } = "";
    }

}
