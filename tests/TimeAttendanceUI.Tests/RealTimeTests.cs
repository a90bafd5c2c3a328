using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using TimeAttendance;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Device;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The main window's real-time server of the Sybenix dynamic terminals, as FrmMain sets it up for a port: a terminal
    /// posts a punch; with no SQL Server the device list is not read, the punch is not stored and told, and the answer says so.
    /// </summary>
    public class RealTimeTests
    {
        [Fact]
        public async Task TheDynamicSybenixServerAnswersAPostedPunchAndRefusesAPortInUse()
        {
            var context = Guid.NewGuid().ToString();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var server = new HttpServerDynamicSybenix(context);
            var told = new TaskCompletionSource<string>();
            server.RealTimeLogEvent += m => told.TrySetResult(m);
            string msg = "";
            Assert.True(server.Setup(port, new List<Person>(), new List<HardwareCodeCus>(), ref msg, new DeviceLogOnPersonRepository(context)));
            try
            {
                var second = new HttpServerDynamicSybenix(context);
                string msg2 = "";
                Assert.False(second.Setup(port, null, null, ref msg2, new DeviceLogOnPersonRepository(context)));
                Assert.Contains(port.ToString(), msg2);

                using (var http = new HttpClient())
                {
                    var answer = await http.PostAsync($"http://127.0.0.1:{port}/",
                        new StringContent("{\"userId\":\"7\",\"time\":\"202612151030\",\"inOut\":\"1\",\"ioMode\":1}"));
                    Assert.Equal("{\"result\":0}", await answer.Content.ReadAsStringAsync());
                }
                Assert.False(told.Task.IsCompleted);
            }
            finally
            {
                server.Disconnect();
            }
        }
    }
}
