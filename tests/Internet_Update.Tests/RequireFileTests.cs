/*
 * Checks the updater's file step end to end against a local HttpListener that stands in for the
 * file service. The test makes a fresh folder under the startup path. It holds one file identical
 * to the served copy and one with different text, and a third served file is absent.
 * HttpHelpers.ApiUrl is pointed at the listener. RequireFile.GetRequireFilesAsync then asks for
 * the list, and each returned file's DownloadAsync runs. The asserts cover the request body, each
 * file's DownloadSt and the bytes left on disk. The finally block stops the listener, which ends
 * its serving loop, and deletes the folder.
 */
using Force.Crc32;
using Internet_UpdateOrgin.Classes;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Internet_Update.Tests
{
    /// <summary>
    /// The file step of the updater: the file service (a listener of the test's) lists the files the programs
    /// need; each is compared with the program's copy and fetched only where it differs.
    /// </summary>
    public class RequireFileTests
    {
        [Fact]
        public async Task FilesThatDifferOrAreMissingAreFetchedAndAnEqualOneIsLeft()
        {
            // A new GUID per run keeps the folder unique. The served names are built as folder +
            // "/" + key, so each download lands in this folder, which is where the final asserts
            // read the files back.
            var folder = "UpdaterTest_" + Guid.NewGuid().ToString("N");
            var local = Path.Combine(Application.StartupPath, folder);
            Directory.CreateDirectory(local);
            var served = new Dictionary<string, byte[]>
            {
                ["equal.txt"] = Encoding.UTF8.GetBytes("the same text"),
                ["newer.txt"] = Encoding.UTF8.GetBytes("the server's newer text"),
                ["missing.txt"] = Encoding.UTF8.GetBytes("a file the program lacks"),
            };
            // equal.txt gets the exact served bytes, so its CRC matches the listed one. newer.txt
            // gets other text, so its CRC differs. missing.txt is never written.
            File.WriteAllBytes(Path.Combine(local, "equal.txt"), served["equal.txt"]);
            File.WriteAllText(Path.Combine(local, "newer.txt"), "the old text");

            var port = FreePort();
            var prefix = $"http://127.0.0.1:{port}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            string asked = null;
            // The loop runs while the listener is open. When listener.Stop is called in the
            // finally, the pending GetContextAsync throws, the catch returns, and the task ends.
            var serving = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    byte[] body;
                    // This is the list request. The request body is kept in asked for the Source
                    // assert. The reply is a JSON list with one WebFileInfo per served file, with
                    // FullPath pointing back to this listener under files/ and the CRC computed
                    // over the served bytes.
                    if (ctx.Request.Url.AbsolutePath == "/FileInfo/GetAllByParts")
                    {
                        asked = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(served.Select(s => new WebFileInfo
                        {
                            FileName = folder + "/" + s.Key,
                            FullPath = prefix + "files/" + s.Key,
                            FileVersion = "1.0.0.0",
                            Crc = Crc32Algorithm.Compute(s.Value),
                            FileLen = s.Value.Length
                        }).ToList()));
                    }
                    else
                        body = served[Path.GetFileName(ctx.Request.Url.AbsolutePath)];
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            });
            // This is set before the call so that the list request and the downloads reach this
            // listener rather than another address.
            HttpHelpers.ApiUrl = prefix;
            try
            {
                var files = await RequireFile.GetRequireFilesAsync(new List<InternetUpdate> { new InternetUpdate { Source = FileManagement_Parts.Accounting } });
                foreach (var file in files)
                    await file.DownloadAsync(1);

                // The request carries the part as a number: Accounting serializes as 10. Spaces
                // are removed so the JSON formatting does not matter.
                Assert.Contains("\"Source\":10", asked.Replace(" ", ""));
                var status = files.ToDictionary(f => Path.GetFileName(f.FullFileName), f => f.DownloadSt);
                // The matching file is reported isUpdate and is not fetched. The changed and
                // absent files are reported success.
                Assert.Equal(EnDownloadStatus.isUpdate, status["equal.txt"]);
                Assert.Equal(EnDownloadStatus.success, status["newer.txt"]);
                Assert.Equal(EnDownloadStatus.success, status["missing.txt"]);
                // All three files must end up byte-identical to the served copies.
                foreach (var s in served)
                    Assert.Equal(s.Value, File.ReadAllBytes(Path.Combine(local, s.Key)));
            }
            finally
            {
                listener.Stop();
                Directory.Delete(local, true);
            }
        }

        internal static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port. The port is read back, then released
            // so the caller can bind it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
