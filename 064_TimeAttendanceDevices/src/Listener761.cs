/*
 * Runs an HTTP endpoint that takes punch data posted by 761 visible-light devices, hands each
 * request body to NP761VisibleLightPacketParser to be saved through the given
 * IDalSaveAttLogOnPerson, and answers with a small JSON result. Before it starts, ListenAsync
 * calls IsPortOpen with the same url to see whether something already accepts TCP connections at
 * that host and port. If something does, it returns without listening.
 */
using PacketParser.Attendance;
using PacketParser.Attendance.InterFaces;
using PacketParser.BusinessLayer;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Net.Sockets;
using static TimeAttendanceDevices.IxvaTec.DynamicSybenixInfo;
using System.Windows.Forms;

namespace TimeAttendanceDevices
{
    public class Listener761
    {

        public static async Task ListenAsync(string contextGuid, IDalSaveAttLogOnPerson dalSaveTaradod, string url)
        {
            // If a TCP connection to the url's host and port succeeds within the timeout, the
            // method returns at once, so a second call for an address already being served does
            // not try to register the prefix again.
            if (IsPortOpen(url))
                return;

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("HTTP Server started at " + url );

            while (true)
            {
                // GetContext blocks until a request arrives, and each request is read, parsed and
                // answered before the next one is taken.
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                HttpListenerResponse response = context.Response;
                // Handle the request and send a response
                string requestBody = "";
                using (StreamReader reader = new (request.InputStream, request.ContentEncoding))
                {
                    requestBody = reader.ReadToEnd();
                }

                System.Diagnostics.Debug.WriteLine("Request Body: " + requestBody);
                var parser761 = new NP761VisibleLightPacketParser(dalSaveTaradod);
                // Only the parser's HasError flag decides the reply: {"result":1} when it is false
                // and {"result":0} when it is true.
                ReturnedSaveFuncInfo resul = await parser761.ParseAsync(contextGuid, requestBody, default);

                string responseString;
                if (!resul.HasError)
                {
                    responseString = "{\"result\":1}";
                }
                else
                    responseString = "{\"result\":0}";

                byte[] buffer = Encoding.UTF8.GetBytes(responseString);
                response.ContentType = "application/json";
                response.ContentLength64 = buffer.Length;
                response.OutputStream.Write(buffer, 0, buffer.Length);
                // Closing the output stream is what sends the reply to the device.
                response.OutputStream.Close();
            }
        }
        public static bool IsPortOpen(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url.Trim()))
                    return false;
                if (!url.Contains(":"))
                    return false;

                string[] prefixes = url.Split(':');
                if (prefixes.Length < 3)
                    return false;

                string ip = prefixes[1].Substring(2, prefixes[1].Length - 2);
                string str_port = PacketParser.Text.RemoveNoNumbers(prefixes[2], "");
                int port = int.Parse(str_port);

                using TcpClient tcpClient = new();
                IAsyncResult connectResult = tcpClient.BeginConnect(ip, port, null, null);
                // Waits at most 200 ms for the connection, and a timeout counts as not open.
                bool cok = connectResult.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(200));
                if (!cok)
                    return false;

                tcpClient.EndConnect(connectResult);
                return true;
            }
            catch
            {
                // Any exception returns false, for example a null url, a port that int.Parse
                // rejects, or a refused connection raised by EndConnect.
                return false;
            }
        }
    }
}
