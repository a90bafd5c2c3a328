using Internet_UpdateOrgin;
using Internet_UpdateOrgin.Classes;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

// The file service's address (HttpHelpers.ApiUrl) is one for the process: the classes that set it run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Internet_Update.Tests
{
    /// <summary>
    /// The version steps of the updater against the file service (a listener of the test's): the first window fetches
    /// a newer updater, and the update window asks for each program's newest version once.
    /// </summary>
    public class VersionTests
    {
        /// <summary>
        /// Serves the file service at HttpHelpers.ApiUrl until disposed: each request's path goes into asked, and
        /// answer gives its body (null: not found).
        /// </summary>
        private static IDisposable Serve(List<string> asked, Func<string, string, string> answer)
        {
            var prefix = $"http://127.0.0.1:{RequireFileTests.FreePort()}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    var path = ctx.Request.Url.AbsolutePath;
                    lock (asked) asked.Add(path);
                    var body = answer(path, prefix);
                    if (body == null)
                        ctx.Response.StatusCode = 404;
                    else
                    {
                        var bytes = Encoding.UTF8.GetBytes(body);
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    ctx.Response.Close();
                }
            });
            HttpHelpers.ApiUrl = prefix;
            return listener;
        }

        private static void Pump(Func<bool> done, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static int Count(List<string> asked, string path)
        {
            lock (asked) return asked.Count(p => p == path);
        }

        [Fact]
        public void ANewerUpdaterOnTheFileServiceIsFetched()
        {
            // The updater's own file is not beside the running program (here the test runner), so it reads as version 0.
            var asked = new List<string>();
            var folder = Path.Combine(Application.StartupPath, "TempDownload");
            var fetched = Path.Combine(folder, "Internet_Update.exe");
            var script = Path.Combine(Application.StartupPath, "UpdaterReplace.bat");
            var made = !Directory.Exists(folder);
            File.Delete(fetched);
            File.Delete(script);
            using (Serve(asked, (path, url) =>
                path == "/FileManagement/GetLastVersionByPart/" + (int)FileManagement_Parts.Internet_Update
                    ? JsonConvert.SerializeObject(new { Data = new { FileName = "Internet_Update.exe", VersionTXT = "9.9.9.9", FullURL = url + "files/Internet_Update.exe" } })
                    : path == "/files/Internet_Update.exe" ? "the newer updater" : null))
            using (var frm = new FrmCheckSelfUpdate(new string[0]))
            {
                try
                {
                    frm.Show();
                    // The fetched file is followed by the script that puts it in place (which only Windows runs).
                    Pump(() => File.Exists(script), 10000);

                    Assert.Equal(1, Count(asked, "/files/Internet_Update.exe"));
                    Assert.Equal("the newer updater", File.ReadAllText(fetched));
                }
                finally
                {
                    Pump(() => false, 500);
                    File.Delete(fetched);
                    if (made && Directory.Exists(folder)) Directory.Delete(folder, true);
                    File.Delete(script);
                }
            }
        }

        [Fact]
        public void TheUpdateWindowAsksForEachProgramsVersionOnce()
        {
            var asked = new List<string>();
            var parts = new List<FileManagement_Parts> { FileManagement_Parts.POS, FileManagement_Parts.TTMS };
            // The file list is kept for the process: this window's list starts empty and is not left to the other tests.
            RequireFile.Files = null;
            try
            {
                using (Serve(asked, (path, url) =>
                    path.StartsWith("/FileManagement/GetLastVersionByPart/")
                        ? JsonConvert.SerializeObject(new { Data = new { FileName = "Part" + path.Split('/').Last() + ".exe", VersionTXT = "2.0.0.0" } })
                        // One file, outside the program's folder: refused, so nothing is written, and the window stays open.
                        : path == "/FileInfo/GetAllByParts" ? JsonConvert.SerializeObject(new[] { new { FileName = "../outside.txt" } }) : null))
                using (var frm = new FrmUpdate(parts, false))
                {
                    frm.Show();
                    // Once the programs are listed the window grows (its handle is made anew); a second round of
                    // questions would follow the first one's file step.
                    Pump(() => Count(asked, "/FileManagement/GetLastVersionByPart/" + (int)parts[1]) > 0, 10000);
                    Pump(() => false, 3000);

                    foreach (var part in parts)
                        Assert.Equal(1, Count(asked, "/FileManagement/GetLastVersionByPart/" + (int)part));
                }
            }
            finally
            {
                RequireFile.Files = null;
            }
        }
    }
}
