/*
 * Covers several network tasks: finding the active gateway, checking connectivity by pinging a set
 * of hosts until one answers, finding the machine's public address through two web services,
 * finding a local IPv4 address through DNS, and reading a web page as text. It also keeps a list
 * of gateways as JSON in a file that is seeded with three defaults when it is missing or empty.
 * GetNextGateWayAsync combines FindGateWay with that list to choose a gateway. Most methods catch
 * their own exceptions and turn them into null, false or empty results, so callers must check
 * return values rather than catch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;

namespace PacketParser.Assistance.Net
{
    /// <inheritdoc />
    public class NetworkAssistance : Serializable<NetworkAssistance>
    {
        /// <summary>
        /// Gateway IP as text, the only serialized value; GetNextGateWayAsync compares it as a
        /// plain string with what FindGateWay returns.
        /// </summary>
        public string GateWayAddress { get; set; }
        
        


       
        /// <summary>
        /// Uses only interfaces that are up and not loopback, flattens their gateway addresses in
        /// enumeration order, and returns the first non-null one as text, or null when none exists
        /// or an exception occurs.
        /// </summary>
        public static string FindGateWay()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up)
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties()?.GatewayAddresses)
                    .Select(g => g?.Address)
                    .FirstOrDefault(a => a != null)?.ToString();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
        
        /// <summary>
        /// The ping runs synchronously and its result is wrapped in an already finished task, so
        /// each call blocks the caller until Send returns.
        /// </summary>
        private static Task<bool> PingHost(string nameOrAddress)
        {
            var pingSuccess = false;
            Ping pinger = null;

            try
            {
                pinger = new Ping();
                var reply = pinger.Send(nameOrAddress);
                // Only a Success status counts; timeouts and other statuses give false.
                pingSuccess = reply?.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // PingException gives false without logging; other exceptions are logged and also
                // give false because the flag is never set.
                pingSuccess = false;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            finally
            {
                // Disposes the Ping whether or not Send threw.
                pinger?.Dispose();
            }

            return Task.FromResult(pingSuccess);
        }

        /// <summary>
        /// Returns true as soon as any host replies, and false when none do or an exception
        /// escapes.
        /// </summary>
        public static async Task<bool> CheckIntenetAccessAsync()
        {
            try
            {
                // PACKETPARSER_PING_HOSTS (comma-separated) replaces the hosts below, e.g. 127.0.0.1 on a machine
                // that must not reach outside addresses.
                List<Task<bool>> lst = Environment.GetEnvironmentVariable("PACKETPARSER_PING_HOSTS")?.Split(',').Select(PingHost).ToList() ?? new List<Task<bool>>()
                {
                    PingHost("203.0.113.1"),
                    PingHost("203.0.113.15"),
                    PingHost("203.0.113.136"),
                    PingHost("203.0.113.133"),
                    PingHost("203.0.113.11"),
                    PingHost("203.0.113.129"),
                    PingHost("8.8.8.8"),
                    PingHost("4.2.2.4"),
                    PingHost("1.1.1.1"),
                    PingHost("1.1.1.1")
                };
                // Each finished task is removed after it is picked so WhenAny cannot return it
                // again; the loop ends on the first true result or once the list is empty.
                while (lst.Any())
                {
                    var task = await Task.WhenAny(lst);
                    lst.Remove(task);
                    if (await task)
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            // Reached when every host failed or building the list threw.
            return false;
        }

        /// <summary>
        /// Tries ifconfig.me first and falls back to checkip.dyndns.org only on a null or empty
        /// answer; both helpers return null on failure, so the result can be null.
        /// </summary>
        public static string GetLocalIpAddress()
        {
            var ipAddress = "";
            try
            {
                ipAddress = GetLocalIpAddressFromIfConfig();

                if (string.IsNullOrEmpty(ipAddress))
                {
                    ipAddress = GetLocalIpAddressFromCheckIp();
                }
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return ipAddress;
        }
        
        /// <summary>
        /// Resolves this machine's own host name and returns the first IPv4 entry; the exception at
        /// the end is caught just below, so no IPv4 address gives null.
        /// </summary>
        public static string  GetNetworkIpAddress()
        {
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
                throw new Exception("No network adapters with an IPv4 address in the system!");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return null;
            }
        }
        
        
        /// <summary>
        /// Runs inside a JaegerMonitor scope named "GetHtmlCode". Returns "" when the request
        /// throws or the status is not exactly 200, and null when there is no response stream.
        /// </summary>
        public static string GetHtmlCode(string url)
        {
            var data = "";
            using (new JaegerMonitor("GetHtmlCode"))
            {
                try
                {
                    var request = (HttpWebRequest) WebRequest.Create(url);
               
                    var response = (HttpWebResponse) request.GetResponse();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        Stream receiveStream = response.GetResponseStream();
                        StreamReader readStream = null;

                        if (receiveStream != null)
                        {
                            // Uses the charset the server declares when it has one, otherwise the
                            // reader's default encoding.
                            if (string.IsNullOrWhiteSpace(response.CharacterSet))
                                readStream = new StreamReader(receiveStream);
                            else
                                readStream = new StreamReader(receiveStream, System.Text.Encoding.GetEncoding(response.CharacterSet));
                        }

                        data = readStream != null ? readStream.ReadToEnd() : null;
               
                        response.Close();
                        if (readStream != null) readStream.Close();
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                return data;
            }
        }
        
   
        
        /// <summary>
        /// Falls back to the defaults when the file is missing or parses to null or an empty list.
        /// Malformed JSON throws, is logged, and yields an empty list, not the defaults. The task
        /// is already finished when returned.
        /// </summary>
        public static Task<List<NetworkAssistance>> GetAllAsync(string gateWayPath)
        {
            var result = new List<NetworkAssistance>();
            try
            {
                if (File.Exists(gateWayPath))
                {
                    result = Json.FromJson<List<NetworkAssistance>>(File.ReadAllText(gateWayPath));
                    if (result is null || !result.Any())
                        result = GetDefaultGateWays(gateWayPath);
                }
                else
                {
                    result = GetDefaultGateWays(gateWayPath);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return Task.FromResult(result);
        }
        

        /// <summary>
        /// Builds the three hard-coded gateways. It writes them to the file only when the file is
        /// missing or its text is empty, so a file holding "[]" gets the defaults in memory but
        /// keeps its content.
        /// </summary>
        private static List<NetworkAssistance> GetDefaultGateWays(string gateWayPath)
        {
            var result = new List<NetworkAssistance>();
            try
            {
                result = new List<NetworkAssistance>()
                {
                    new NetworkAssistance()
                    {
                        GateWayAddress = "192.168.1.5"
                    },
                    new NetworkAssistance()
                    {
                        GateWayAddress = "192.168.1.2"
                    },
                    new NetworkAssistance()
                    {
                        GateWayAddress = "192.168.1.4"
                    }
                };
                if (!File.Exists(gateWayPath) || string.IsNullOrEmpty(File.ReadAllText(gateWayPath)))
                    File.WriteAllText(gateWayPath, Json.ToStringJson(result));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return result;
        }
        

        /// <summary>
        /// Picks the gateway to use next from the stored list, based on the gateway currently in
        /// use.
        /// </summary>
        public static async Task<NetworkAssistance> GetNextGateWayAsync(string gateWayPath)
        {
            NetworkAssistance ret = null;
            try
            {
                var gateWayNow = FindGateWay();
                var list = await GetAllAsync(gateWayPath);
                if (list.Count() == 2)
                {
                    // With two entries it alternates: for list [A, B] and current gateway A it
                    // returns B, and for current B or any other value it returns A.
                    ret = gateWayNow == list?.FirstOrDefault()?.GateWayAddress ? list[1] : list[0];
                    return ret;
                }
                if (list.Count() == 3)
                {
                    // The upper bound is exclusive, so the index is 0, 1 or 2; the pick ignores
                    // the current gateway and can return it.
                    var ind = new Random().Next(0, list.Count());
                    ret = list[ind];
                    return ret;
                }
                // Any other count returns the first entry; an empty list makes list[0] throw,
                // which is logged, and null is returned.
                ret = list[0];
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return ret;
        }
        
        
        private static string GetLocalIpAddressFromIfConfig()
        {
            try
            {
                // The whole response body is taken as the address, with newlines removed at the
                // end.
                var request = (HttpWebRequest) WebRequest.Create("http://ifconfig.me");

                request.UserAgent = "curl"; // this simulate curl linux command

                request.Method = "GET";
                string publicipaddress;
                using (WebResponse response = request.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        publicipaddress = reader.ReadToEnd();
                    }
                }

                return publicipaddress.Replace("\n", "");
            }
            catch (Exception e)
            {
                // Failures are sent through WebTelegramMessage with the exception message rather
                // than Log, and null lets GetLocalIpAddress try the second service.
                WebTelegramMessage.GetNp_Advertise_bot().Sent2web("#GetLocalIpAddress//#Exception//" + e.Message);
                return null;
            }
        }
        
        private static string GetLocalIpAddressFromCheckIp()
        {
            try
            {
                var result = "";
                var request = (HttpWebRequest) WebRequest.Create("http://checkip.dyndns.org/");

                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                int first = result.IndexOf("Address: ") + 9;
                int last = result.LastIndexOf("</body>");
                result = result.Substring(first, last - first);

                return result;
            }
            catch (Exception e)
            {
                // Reports failures the same way as the first lookup; null becomes
                // GetLocalIpAddress's final result.
                WebTelegramMessage.GetNp_Advertise_bot().Sent2web("#GetLocalIpAddress//#Exception//" + e.Message);
                return null;
            }
        }
    }
}
