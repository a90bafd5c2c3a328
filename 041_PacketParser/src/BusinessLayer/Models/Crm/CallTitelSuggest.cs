/*
 * Carries one suggested call title as a single string, Titel.
 */
namespace PacketParser.BusinessLayer.Models.Crm
{
    public class CallTitelSuggest
    {
        public string Titel { get; set; }
    }
}
