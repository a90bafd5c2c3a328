/*
 * Holds the one token string returned from generating a key.
 */
namespace PacketParser.Entities.Sms
{
    public class SepahanGenerateApiKeyResultModel
    {
        public string token { get; set; }
    }
}
