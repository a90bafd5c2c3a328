/*
 * Holds the fields for requesting an API key: title, user name, password, domain and a list of
 * filter IPs. A second shape pairs an int status with a long id.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.Sms
{
    public class SepahanGenerateApiKeyRequestModel
    {
        public string title { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        public string domainName { get; set; }
        public List<string> filterIps { get; set; }
    }

    public class SepahanStatusResultModel
    {
        public int status { get; set; }
        public long id { get; set; }
    }
}
