/*
 * Request body that SMSSender fills from its API key, sender, text and receiver lists and posts to
 * the send endpoint.
 */
using System.Collections.Generic;

namespace WebSmsStandard
{
    public abstract class SmsModelBaseV2 : Credential
    {
        public string ApiKey { get; set; }
        public List<string> receiverNumbers { get; set; }
    }

    public class SmsModelV3 : SmsModelBaseV2
    {
        public List<string> senderNumbers { get; set; }
        /// <summary>
        /// Built in step with receiverNumbers, so entry i pairs with receiverNumbers[i].
        /// </summary>
        public List<string> smsTexts { get; set; }
    }
}
