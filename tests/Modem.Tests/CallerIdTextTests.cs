/*
 * Checks how RegexInfo's static patterns read caller-ID text and how TcpClientCls handles a
 * caller-ID device over TCP. The pattern tests pass a raw device line to CalcNumber or
 * CalcOtherEvent and compare the captured fields, in order. The initializer test writes commands
 * through the Initializer property, clears its private static cache by reflection and reads the
 * commands back. It restores both in finally, so later tests see an empty list. The two socket
 * tests start a TcpListener on a free loopback port, point the client at it, and wait at most ten
 * seconds for the client's callback or its DisConnect event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Modem.Dal;
using Modem.TCP;
using Xunit;

namespace Modem.Tests
{
    /// <summary>What the caller-ID device sends, read by the program's default patterns.</summary>
    public class CallerIdTextTests
    {
        [Fact]
        public void CallerNumberIsReadWithItsDeviceAndLine()
        {
            var found = RegexInfo.CalcNumber("D1:L2:CallerID=09121234567.\r\n", RegexInfo.RegexCallerIdNumber);

            // The fields come back as device number, line number and caller number. Each field has
            // lost its letter prefix, and the caller number has lost the trailing period and line
            // break.
            Assert.Equal(new[] { "1", "2", "09121234567" }, found.ToArray());
        }

        [Fact]
        public void RingAndDeviceConnectGiveTheirActionAndMessage()
        {
            var ring = RegexInfo.CalcOtherEvent("D3:L1:Ring=2.", RegexInfo.RegexRing);
            var connect = RegexInfo.CalcOtherEvent("D3:DeviceConnect,Serial=778,CountLine=4.", RegexInfo.RegexDeviceConnect);

            // A line-level event gives device, line, the event name in upper case, and its value.
            // A device-level event has no line, so its second field is empty, and its value keeps
            // the comma-separated pairs, also in upper case.
            Assert.Equal(new[] { "3", "1", "RING", "2" }, ring.ToArray());
            Assert.Equal(new[] { "3", "", "DEVICECONNECT", "SERIAL=778,COUNTLINE=4" }, connect.ToArray());
        }

        [Fact]
        public void SavedInitializerCommandsAreReadBackAfterARestart()
        {
            // A restart leaves the patterns' cache empty, so the commands are read again from Modem.txt.
            var cache = typeof(RegexInfo).GetField("_initializer", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                RegexInfo.Initializer = new List<string> { "ATZ", "AT+VCID=1" };
                // Nulling the static field makes the next Initializer read go back to storage
                // instead of returning the list that was just set.
                cache.SetValue(null, null);

                Assert.Equal(new[] { "ATZ", "AT+VCID=1" }, RegexInfo.Initializer);
            }
            finally
            {
                // Writing an empty list and clearing the cache a second time keeps the saved
                // commands out of later tests.
                RegexInfo.Initializer = new List<string>();
                cache.SetValue(null, null);
            }
        }

        [Fact]
        public async Task ALineOfTheNetworkDeviceIsHandedOnAsItWasSent()
        {
            // The test plays the network caller-ID device on loopback: the program's client connects to it and the
            // device sends one line.
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            var received = new TaskCompletionSource<string>();
            // Port 0 in the listener lets the OS pick a free port, and the client is pointed at
            // the port the listener got. The callback completes the source with the received text
            // as it came in.
            var client = new TcpClientCls(Guid.NewGuid().ToString(), "127.0.0.1", ((IPEndPoint)device.LocalEndpoint).Port,
                (sender, e) => received.TrySetResult(e.DataString));
            try
            {
                using (var socket = await device.AcceptTcpClientAsync())
                {
                    var line = Encoding.ASCII.GetBytes("D1:L2:CallerID=09121234567.\r\n");
                    await socket.GetStream().WriteAsync(line, 0, line.Length);

                    // WhenAny returns the callback's task, not the delay, only if the line arrived
                    // within ten seconds.
                    Assert.Same(received.Task, await Task.WhenAny(received.Task, Task.Delay(10000)));
                    Assert.Equal("D1:L2:CallerID=09121234567.\r\n", received.Task.Result);
                }
            }
            finally
            {
                client.CloseConnection();
                device.Stop();
            }
        }

        [Fact]
        public async Task TheClientClosesAndSaysSoWhenTheNetworkDeviceClosesTheConnection()
        {
            // The test plays the network caller-ID device on loopback: it reads the client's greeting, then closes.
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            var disconnected = new TaskCompletionSource<bool>();
            // The data callback does nothing here; only the DisConnect handler, which completes
            // the source, matters.
            var client = new TcpClientCls(Guid.NewGuid().ToString(), "127.0.0.1", ((IPEndPoint)device.LocalEndpoint).Port,
                (sender, e) => { });
            client.DisConnect += sender => disconnected.TrySetResult(true);
            try
            {
                using (var socket = await device.AcceptTcpClientAsync())
                {
                    var greeting = new byte["Reconnect test".Length];
                    // ReadAsync may return fewer bytes than were asked for, so the loop adds up
                    // each count until the whole greeting has been read. Only then does disposing
                    // the socket close the connection on the client.
                    for (int read = 0; read < greeting.Length;)
                        read += await socket.GetStream().ReadAsync(greeting, read, greeting.Length - read);
                }

                // After the device side closes, the client must raise DisConnect within ten
                // seconds and then report Connected as false.
                Assert.Same(disconnected.Task, await Task.WhenAny(disconnected.Task, Task.Delay(10000)));
                Assert.False(client.Connected);
            }
            finally
            {
                client.CloseConnection();
                device.Stop();
            }
        }
    }
}
