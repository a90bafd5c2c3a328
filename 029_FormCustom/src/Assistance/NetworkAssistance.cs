/*
 * Finds, switches and tests network gateways, and looks up addresses for this host.
 * GetNextGateWayAsync gets candidate gateways from GetAllAsync, which reads a JSON file or falls
 * back to three built-in addresses, and picks one based on the gateway FindGateWay reports.
 * SetGateway then applies a chosen address through WMI. CheckIntenetAccessAsync pings several
 * hosts and reports success on the first reply. Most failures are caught and logged, so callers
 * get null, an empty string or false rather than an exception.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace FormCustom.Assistance
{
    /// <summary>
    /// One candidate gateway entry; the gateway file holds a JSON list of these.
    /// </summary>
    public class NetworkAssistance : Serializable<NetworkAssistance>
    {
        #region [ Properties ]

        public string GateWayAddress { get; set; }
        #endregion


        #region [ Methods ]

        /// <summary>
        /// Returns the first non-null gateway of any interface that is up and not loopback, in
        /// enumeration order, or null when there is none or enumeration throws.
        /// </summary>
        public static string FindGateWay()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                                                .Where(n => n.OperationalStatus == OperationalStatus.Up)
                                                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                                                .SelectMany(n => n.GetIPProperties()?.GatewayAddresses)
                                                .Select(g => g?.Address)
                                                .Where(a => a != null).FirstOrDefault()?.ToString() ?? null;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return null;
            }
        }
        public static void SetGateway(string gatewayAddress)
        {
            try
            {
                // Each instance of this WMI class is one adapter's configuration, so the loop
                // changes the gateway on every IP-enabled adapter, not just one.
                var networkConfigs = new ManagementClass("Win32_NetworkAdapterConfiguration");
                foreach (ManagementObject networkConfig in networkConfigs.GetInstances())
                {
                    // Adapters without IP enabled are skipped and keep their settings.
                    if (!(bool)networkConfig["IPEnabled"])
                        continue;

                    // SetGateways takes parallel arrays of gateways and metrics, so the single
                    // address is paired with the single metric below.
                    var newGateway = networkConfig.GetMethodParameters("SetGateways");
                    newGateway["DefaultIPGateway"] = new[] { gatewayAddress };   // Set new Gateway
                    newGateway["GatewayCostMetric"] = new[] { 1 };                 // Set Gateway Metric
                    networkConfig.InvokeMethod("SetGateways", newGateway, null);   // Save Gateway Settings
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Sends one blocking ping with the Ping class's default timeout and yields true only for a
        /// Success reply; a PingException or any other exception leaves false.
        /// </summary>
        private static async Task<bool> PingHost(string nameOrAddress)
        {
            bool pingable = false;
            Ping pinger = null;

            try
            {
                pinger = new();
                PingReply reply = pinger.Send(nameOrAddress);
                pingable = reply?.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
                pingable = false;
            }
#pragma warning disable CA1031
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
#pragma warning restore CA1031
            finally
            {
                // Runs on every path, so the Ping is released even when Send throws.
                pinger?.Dispose();
            }
            return pingable;
        }
        /// <summary>
        /// Yields true as soon as any host replies, and false only when every ping fails or an
        /// exception escapes the loop.
        /// </summary>
        public static async Task<bool> CheckIntenetAccessAsync()
        {
            try
            {
                List<Task<bool>> lst = new();
                lst.Add(PingHost("203.0.113.1"));
                lst.Add(PingHost("203.0.113.15"));
                lst.Add(PingHost("203.0.113.136"));
                lst.Add(PingHost("8.8.8.8"));
                lst.Add(PingHost("4.2.2.4"));
                lst.Add(PingHost("1.1.1.1"));
                lst.Add(PingHost("1.1.1.1"));

                // Each pass takes a finished task and removes it, so WhenAny never returns it
                // twice. The loop stops at the first true; for example, if three tasks finish
                // false and the fourth finishes true, it runs four times and returns true.
                while (lst.Any())
                {
                    Task<bool> tsk = await Task.WhenAny(lst);
                    lst.Remove(tsk);
                    if (await tsk)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return false;
        }

        /// <summary>
        /// The second lookup runs only when the first gives null or empty. Both report their own
        /// failures and return null, so the result can be null.
        /// </summary>
        public static string GetLocalIpAddress()
        {
            string result = "";
            try
            {
                result = GetLocalIpAddressFromIfConfig();
                if (string.IsNullOrEmpty(result))
                {
                    result = GetLocalIpAddressFromCheckIp();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return result;
        }
        /// <summary>
        /// Returns the first IPv4 address that DNS lists for this machine's host name. When there
        /// is none, the throw below is caught here, so callers get null.
        /// </summary>
        public static string GetNetworkIpAddress()
        {
            try
            {
                string hostName = Dns.GetHostName(); // Retrive the Name of HOST
                foreach (IPAddress iPAddress in Dns.GetHostEntry(hostName).AddressList)
                {
                    // Get the IP  
                    if (iPAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return iPAddress.ToString();
                    }
                }
                throw new Exception("No network adapters with an IPv4 address in the system!");
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return null;
            }
        }
        public static string GetHtmlCode(string url)
        {
            string data = "";
            using JaegerMonitor jm = new("GetHtmlCode", 60000);
            try
            {
                // A non-OK status leaves data as the empty string it started with.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Stream receiveStream = response.GetResponseStream();
                    StreamReader readStream = null;
                    if (receiveStream != null)
                    {
                        // Decodes with the charset the response declares, otherwise with the
                        // StreamReader default.
                        readStream = string.IsNullOrWhiteSpace(response.CharacterSet) ? new StreamReader(receiveStream) : new StreamReader(receiveStream, System.Text.Encoding.GetEncoding(response.CharacterSet));
                    }
                    data = readStream?.ReadToEnd(); ;
                    response.Close();
                    readStream?.Close();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return data;
        }
        /// <summary>
        /// Falls back to the built-in defaults when the file is missing, parses to null or holds an
        /// empty list. If reading or parsing throws, the empty list created first is returned.
        /// </summary>
        public static async Task<List<NetworkAssistance>> GetAllAsync(string gateWayPath)
        {
            List<NetworkAssistance> ret = new();
            try
            {
                if (System.IO.File.Exists(gateWayPath))
                {
                    ret = System.IO.File.ReadAllText(gateWayPath).FromJson<List<NetworkAssistance>>();
                    if (ret == null || !ret.Any())
                    {
                        ret = GetDefaultGateWays(gateWayPath);
                    }
                }
                else
                {
                    ret = GetDefaultGateWays(gateWayPath);
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return ret;
        }

        /// <summary>
        /// The three defaults are returned in every case, but they are written to the file only
        /// when it exists and its text is empty.
        /// </summary>
        static List<NetworkAssistance> GetDefaultGateWays(string gateWayPath)
        {
            List<NetworkAssistance> ret = new();
            try
            {
                ret = new List<NetworkAssistance>
                {
                    new NetworkAssistance{
                        GateWayAddress="192.168.1.5"
                    },
                    new NetworkAssistance{
                        GateWayAddress="192.168.1.2"
                    },
                    new NetworkAssistance{
                        GateWayAddress="192.168.1.4"
                    },
                };

                // A missing file makes ReadAllText throw. The catch then skips the write, but ret
                // already holds the defaults, so they are still returned.
                if (string.IsNullOrEmpty(System.IO.File.ReadAllText(gateWayPath)))
                {
                    System.IO.File.WriteAllText(gateWayPath, ret.ToStringJson());
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return ret;
        }
        /// <summary>
        /// With two entries the choice alternates: if the current gateway equals the first entry,
        /// the second is chosen, otherwise the first. With three entries one is picked at random.
        /// Any other count takes the first entry, and an empty list throws, is caught, and gives
        /// null.
        /// </summary>
        public static async Task<NetworkAssistance> GetNextGateWayAsync(string gateWayPath)
        {
            NetworkAssistance ret = null;
            try
            {
                string gateWayNow = FindGateWay();
                List<NetworkAssistance> gateWayAddressList = await GetAllAsync(gateWayPath);
                if (gateWayAddressList.Count() == 2)
                {
                    if (gateWayNow == gateWayAddressList?.FirstOrDefault()?.GateWayAddress)
                    {
                        ret = gateWayAddressList[1];
                    }
                    else
                    {
                        ret = gateWayAddressList[0];
                    }
                }
                else if (gateWayAddressList.Count() == 3)
                {
                    // Next(0, 3) yields 0, 1 or 2, so the current gateway can be picked again.
                    int index = new Random().Next(0, gateWayAddressList.Count());
                    ret = gateWayAddressList[index];
                }
                else
                {
                    ret = gateWayAddressList[0];
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return ret;
        }

        /// <summary>
        /// Returns the response body with newline characters removed. On failure it sends the
        /// exception message through Sent2web and returns null.
        /// </summary>
        private static string GetLocalIpAddressFromIfConfig()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://ifconfig.me");
                request.UserAgent = "curl"; // this simulate curl linux command
                request.Method = "GET";
                string publicIPAddress;
                using (WebResponse response = request.GetResponse())
                using (System.IO.StreamReader readStream = new(response.GetResponseStream()))
                {
                    publicIPAddress = readStream.ReadToEnd();
                }
                return publicIPAddress.Replace("\n", "");
            }
            catch (Exception ex)
            {
                WebTelegramMessage.GetNp_Advertise_bot().Sent2web("#GetLocalIpAddress//#Exception//" + ex.Message);
                return null;
            }
        }
        private static string GetLocalIpAddressFromCheckIp()
        {
            try
            {
                string pubIp = "";
                WebRequest request = WebRequest.Create("http://checkip.dyndns.org/");
                using (WebResponse response = request.GetResponse())
                using (System.IO.StreamReader readStream = new(response.GetResponseStream()))
                {
                    pubIp = readStream.ReadToEnd();
                }

                //Search for the ip in the html
                int first = pubIp.IndexOf("Address: ") + 9;
                // The +9 above skips the nine characters of "Address: ", so the result is the text
                // between that marker and the last "</body>".
                int last = pubIp.LastIndexOf("</body>");
                // If "</body>" is absent, last is -1 and the length is negative, so Substring
                // throws and the catch returns null.
                pubIp = pubIp.Substring(first, last - first);
                return pubIp;
            }
            catch (Exception ex)
            {
                WebTelegramMessage.GetNp_Advertise_bot().Sent2web("#GetLocalIpAddress//#Exception//" + ex.Message);
                return null;
            }
        }
        #endregion



    }
}
