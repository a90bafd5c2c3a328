/*
 * Looks up this machine's host name through DNS and returns its addresses as strings, either the
 * first one or all of them.
 */
using System.Net;
using System.Linq;
using System.Collections.Generic;

namespace PacketParser.TcpIp
{
    public static class IpUtility 
    {
        public static string GetHostName()
        {
            var host = Dns.GetHostName();
            return host;
        }

        public static string GetIpAddress()
        {
            var host = GetHostName();
            var ip = Dns.GetHostEntry(host);

            // Takes the first address in the order DNS returns them, which may be IPv6; an empty
            // list throws IndexOutOfRangeException.
            var ipAdd = ip.AddressList[0].ToString();

            return ipAdd;
        }

        public static List<string> GetIpAddresss()
        {
            var host = GetHostName();
            var ip = Dns.GetHostEntry(host);

            // Returns every address, in DNS order.
            var ipAdd = ip.AddressList.Select(p => p.ToString()).ToList();

            return ipAdd;
        }
    }
}
