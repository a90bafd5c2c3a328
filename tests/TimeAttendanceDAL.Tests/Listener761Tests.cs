/*
 * Starts Listener761 on a free loopback port with an in-memory store, posts one valid JSON pass
 * and one malformed body, and checks each answer, the single saved punch and IsPortOpen.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Attendance.InterFaces;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using TimeAttendanceDevices;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>The 761 face terminal's HTTP push, played on loopback with the JSON body the terminal posts.</summary>
    public class Listener761Tests
    {
        /// <summary>
        /// Keeps every punch handed to it and always reports success, so the test sees what the
        /// listener saves.
        /// </summary>
        private class SavedPunches : IDalSaveAttLogOnPerson
        {
            public readonly List<WebAttLogOnPerson> Saved = new List<WebAttLogOnPerson>();

            public Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, WebAttLogOnPerson logonPersonel, CancellationToken token)
            {
                Saved.Add(logonPersonel);
                return Task.FromResult(new ReturnedSaveFuncInfo());
            }
        }

        [Fact]
        public async Task APushedPassIsSavedAndAnsweredAndABadBodyIsRefused()
        {
            var port = FreePort();
            var url = $"http://127.0.0.1:{port}/";
            var store = new SavedPunches();
            // The listener is started without being awaited and keeps serving while the posts run.
            _ = Task.Run(() => Listener761.ListenAsync("ctx", store, url));
            using var client = new HttpClient();

            // accNo becomes PersonNo, reqSeqNo ("42") becomes TrafficId 42, and deviceKey becomes
            // DeviceSerial_.
            var ok = await PostAsync(client, url, "{\"deviceKey\":\"D761\",\"reqSeqNo\":\"42\",\"accNo\":7,\"passTime\":\"2026-12-15 08:01:00\"}");
            var bad = await PostAsync(client, url, "{not json");

            Assert.Equal("{\"result\":1}", ok);
            // The malformed body is answered with result 0 and nothing is saved for it, as the
            // single saved punch shows.
            Assert.Equal("{\"result\":0}", bad);
            var punch = Assert.Single(store.Saved);
            Assert.Equal(7, punch.PersonNo);
            Assert.Equal(42, punch.TrafficId);
            Assert.Equal("D761", punch.DeviceSerial_);
            Assert.Equal(TypeTaradodEnumType.Vorod, punch.TypeTaradod);
            Assert.True(Listener761.IsPortOpen(url));
            // A URL without the listener's port reports the port as not open.
            Assert.False(Listener761.IsPortOpen("http://127.0.0.1/"));
        }

        private static async Task<string> PostAsync(HttpClient client, string url, string body)
        {
            // The listener may not be accepting yet, so a failed post is retried 100 ms later.
            // After 50 caught failures the filter is false and the next exception escapes.
            for (var i = 0; ; i++)
            {
                try
                {
                    var answer = await client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json"));
                    return await answer.Content.ReadAsStringAsync();
                }
                catch (HttpRequestException) when (i < 50)
                {
                    await Task.Delay(100);
                }
            }
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick a free port; it is released at once so the
            // listener can take it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
