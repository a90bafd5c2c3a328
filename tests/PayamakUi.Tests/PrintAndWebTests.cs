/*
 * Tests for the report layer and the web SMS sender. The print test checks that the bulk report
 * writes its layout file into its folder under the report path and loads it. It also checks that a
 * box with no layout gives null, and it then removes what it created. The web tests put an
 * HttpListener on loopback in place of the provider's service and point the sender's Galtemex
 * client at it. They then check the connection check, the sent id parsed from the answer, the
 * posted fields, and the -1 returned when nothing answers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PayamakPrint;
using Stimulsoft.Report;
using Xunit;

namespace PayamakUi.Tests
{
    public class PrintTests
    {
        [Fact]
        public void The_bulk_report_writes_its_layout_into_the_report_folder_and_loads_it()
        {
            // The report folder is beside the running program (here the test runner): what the test adds there, it removes.
            var folders = new[] { ClsBulk.FolderName, ClsInbox.FolderName }.Select(f => Path.Combine(ReportPath.FolderPath, f)).Where(f => !Directory.Exists(f)).ToList();
            // The path where GetSTI is expected to write the A5 bulk layout.
            var file = Path.Combine(ReportPath.FolderPath, ClsBulk.FolderName, "Bulk_A5.mrt");
            try
            {
                // The file is removed first, so the later read proves that GetSTI wrote it during
                // this run.
                if (File.Exists(file)) File.Delete(file);
                // With ENPrinterType.AllA5Printers, the layout expected is the one named Bulk_A5.
                var sti = ClsBulk.GetSTI(new StiReport(), ENPrinterType.AllA5Printers);
                Assert.NotNull(sti);
                Assert.Contains("<ReportName>Bulk_A5</ReportName>", File.ReadAllText(file));
                // A box with no layout in its folder gives no report (its error is logged).
                Assert.Null(ClsInbox.GetSTI(new StiReport(), ENPrinterType.AllA4Printers));
            }
            finally
            {
                // The layout is deleted, then only the folders that did not exist before the test
                // are removed, recursively. Folders that were already there are left in place.
                File.Delete(file);
                folders.Where(Directory.Exists).ToList().ForEach(f => Directory.Delete(f, true));
            }
        }
    }

    public class WebSmsTests
    {
        [Fact]
        public void The_provider_s_credit_and_sent_id_are_read_from_its_answers()
        {
            // A port from 41000 to 42999, since Next(2000) gives 0 to 1999.
            var port = 41000 + new Random().Next(2000);
            var listener = new HttpListener();
            // HttpListener prefixes must end in a slash; requests to /galtemex/GetCredit and the
            // send path fall under this one.
            listener.Prefixes.Add($"http://127.0.0.1:{port}/galtemex/");
            listener.Start();
            var posted = new StringBuilder();
            // Serves exactly two requests on a pool thread: the connection check and the send.
            var serve = Task.Run(() =>
            {
                for (var i = 0; i < 2; i++)
                {
                    var ctx = listener.GetContext();
                    using (var reader = new StreamReader(ctx.Request.InputStream))
                        posted.AppendLine(ctx.Request.Url.AbsolutePath + "?" + reader.ReadToEnd());
                    // GetCredit is answered with 1500 and any other path with 987654, which Send
                    // must return as the sent id.
                    var answer = Encoding.UTF8.GetBytes(ctx.Request.Url.AbsolutePath.EndsWith("GetCredit") ? "1500" : "987654");
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    // Closing the response sends it to the client.
                    ctx.Response.Close();
                }
            });
            try
            {
                var sms = new SMSWeb.SMS("user", "pass", "30001234", "Provider.IR");
                // Points the sender's Galtemex client at the loopback listener.
                sms.Galtemex.Url = $"http://127.0.0.1:{port}/galtemex";
                // CheckConnection makes the first of the two requests, to GetCredit.
                Assert.True(sms.CheckConnection());
                Assert.Equal(987654, sms.Send("hello", "09121234567", PacketParser.Entities.SendType.StaticText, PacketParser.Entities.Mode.SaveInPhone));
                // Waits up to 10 seconds for the serving loop to finish, so both requests are
                // recorded before posted is read.
                serve.Wait(10000);
                // The expected query shows the domain posted in lower case and without its suffix.
                Assert.Contains("/galtemex/GetCredit?username=user&password=pass&domain=provider", posted.ToString());
                Assert.Contains("mobile=09121234567", posted.ToString());
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void A_send_the_provider_does_not_answer_returns_minus_one()
        {
            // A loopback port that was just freed: nothing answers there, so the provider's call fails.
            var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var sms = new SMSWeb.SMS("user", "pass", "30001234", "Provider.IR");
            sms.Galtemex.Url = $"http://127.0.0.1:{port}/galtemex";
            // Send returns -1 when the provider call fails.
            Assert.Equal(-1, sms.Send("hello", "09121234567", PacketParser.Entities.SendType.StaticText, PacketParser.Entities.Mode.SaveInPhone));
        }
    }
}
