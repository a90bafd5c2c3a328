/*
 * Request shapes for the provider: Credential carries the login and SmsModelBase adds a sender
 * number. V1 packs texts and numbers into strings, while V2 uses lists, and the delivery requests
 * carry raw ids.
 */
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebSmsStandard
{
    public class DeliveryAllRequest : Credential
    {
        /// <summary>
        /// Derived from SmsId and kept out of JSON, so only the raw string travels. A null SmsId
        /// gives null, and each split piece goes to ParseToLong with 0 as the second argument.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<long> SmsIds => SmsId == null ? null : PacketParser.Text.SplitString(SmsId, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Select(p => p != null ? PacketParser.Utilities.ParseToLong(p, 0) : 0);
        public string SmsId { get; set; }
        public string LineNumber { get; set; }
    }
    public class DeliveryRequest : Credential
    {
        [JsonIgnore]
        public IEnumerable<long> SmsIds => SmsId == null ? null : PacketParser.Text.SplitString(SmsId, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Select(p => p != null ? PacketParser.Utilities.ParseToLong(p, 0) : 0);
        public string SmsId { get; set; }
        public string LineNumber { get; set; }
    }
    public class Credential
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
    }
    public abstract class SmsModelBase : Credential
    {
        public string SenderNumber { get; set; }
    }
    public class SmsModelV2 : SmsModelBase
    {
        public List<string> Numbers { get; set; }
        public List<string> Messages { get; set; }
    }
    public class SmsModelV1 : SmsModelBase
    {
        public string Texts { get; set; }
        public string PhoneNumbers { get; set; }
    }
}
