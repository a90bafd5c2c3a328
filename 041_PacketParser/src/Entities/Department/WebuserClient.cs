/*
 * Exposes the base URL for user web service calls, built from HttpHelpers.ApiUrl.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System.Net.Http;

namespace PacketParser.Entities.Department
{
    public class WebuserClient
    {
        public static string Url = HttpHelpers.ApiUrl + "Webservice/User/";
    }
}
