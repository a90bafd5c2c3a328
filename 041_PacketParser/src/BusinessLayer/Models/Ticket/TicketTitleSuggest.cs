/*
 * A suggested ticket title. Json.NET serializes only Titel, because IsChecked carries JsonIgnore.
 */
using Newtonsoft.Json;

namespace PacketParser.BusinessLayer.Models.Ticket
{
    public class TicketTitleSuggest
    {
        public string Titel { get; set; }
        [JsonIgnore]
        public bool IsChecked { get; set; }
    }
}
