/*
 * Tests two parts of the SMS program. MessageFileTests writes a temporary file of
 * semicolon-separated lines and reads it with FrmGetMessageList. It then saves the parsed rows and
 * checks how the numbers, text and senders were normalised; with Log.Logger pointed at an
 * in-memory sink, it also checks which outbox and account reads logged a failure. GsmDeviceTests
 * sets the SMS_BAN_DEVICE_FILE environment variable to a temporary file of device lines before
 * creating AxMS_SMS_BAN. It then checks what GsmSmsBan reads back: the SIM number, the operator,
 * the messages and their order, and that a read clears them unless it is cancelled.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AxMS_SMS;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Sms_Ban;
using Sms_Ban.Business;
using Xunit;

namespace SmsBan.Tests
{
    public class MessageFileTests
    {
        [Fact]
        public async Task A_file_of_three_lines_gives_two_rows_and_each_goes_to_the_outbox()
        {
            var events = new ConcurrentQueue<LogEvent>();
            // Replaces the global Serilog logger; the queue collects every event the form and data
            // code log. A ConcurrentQueue allows Emit to be called from more than one thread.
            Log.Logger = new LoggerConfiguration().WriteTo.Sink(new Collect(events)).CreateLogger();
            var file = Path.GetTempFileName();
            // Two lines hold ';' and become rows; the third has no separator, so three lines are
            // read but only two rows are expected.
            File.WriteAllLines(file, new[]
            {
                "0912-000-0001;Hello;+98 912 000 0002",
                "9120000003; No sender ",
                "a line with no separator",
            });
            try
            {
                using (var frm = new FrmGetMessageList())
                {
                    // As the file button does: the lines read, then each row parsed and written to the outbox.
                    var lines = frm.ReadMessagesFromFile(file);
                    Assert.Equal(3, lines.Count);
                    await frm.SaveMessagesAsync(lines);

                    // The expected normalisation: "0912-000-0001" loses its dashes, and
                    // "9120000003" gains a leading 0.
                    Assert.Equal(new[] { "09120000001", "09120000003" }, frm.MessageList.Select(m => m.Number));
                    // " No sender " is expected trimmed.
                    Assert.Equal(new[] { "Hello", "No sender" }, frm.MessageList.Select(m => m.Message));
                    // "+98 912 000 0002" becomes 09120000002. The second line has only two fields,
                    // so its sender is null.
                    Assert.Equal(new[] { "09120000002", null }, frm.MessageList.Select(m => m.SenderNumber));
                }
                // No SQL Server here: the row with its sender reached the outbox insert, which logged the failure; the
                // row without one went to read its account's sender first.
                Assert.Contains(events, e => e.Properties["FuncName"].ToString() == "\"InsertRow\"" && e.Properties["ClassName"].ToString() == "\"_SMSOutBox.cs\"");
                Assert.Contains(events, e => e.Properties["FuncName"].ToString() == "\"GetAll\"" && e.Properties["ClassName"].ToString() == "\"SMSNet_Account.cs\"");
                // A path that does not exist is expected to give an empty list, not an exception.
                Assert.Empty(new FrmGetMessageList().ReadMessagesFromFile(file + ".missing"));
            }
            finally
            {
                File.Delete(file);
                // Flushes and disposes the logger set above and resets Log.Logger, so later tests
                // do not write into this queue.
                Log.CloseAndFlush();
            }
        }

        private sealed class Collect : ILogEventSink
        {
            private readonly ConcurrentQueue<LogEvent> events;
            public Collect(ConcurrentQueue<LogEvent> events) => this.events = events;
            public void Emit(LogEvent logEvent) => events.Enqueue(logEvent);
        }
    }

    public class GsmDeviceTests
    {
        [Fact]
        public void The_sim_number_is_read_from_the_ussd_reply_and_the_messages_are_read_in_order_and_cleared()
        {
            var file = Path.GetTempFileName();
            // The operator and message lines give the device state; the "at" line pairs a USSD
            // command with the reply it gets.
            File.WriteAllLines(file, new[]
            {
                "smscenter;+989350001500",
                "network;Irancell",
                "at;AT + CUSD = 1,\"*733*2#\",15;+CUSD: 0,\"Your number 09351234567\",15",
                "sms;1;+989121111111;24/05/01-10:00:00;7;2;2;world",
                "sms;2;+989122222222;24/05/01-09:00:00;5;1;1;other",
                "sms;3;+989121111111;24/05/01-09:59:00;7;2;1;hello",
            });
            // Set before the control is created, and cleared in finally so other tests start
            // without a device file.
            Environment.SetEnvironmentVariable("SMS_BAN_DEVICE_FILE", file);
            try
            {
                using (var control = new AxMS_SMS_BAN())
                {
                    var gsm = new GsmSmsBan(control);
                    // The number is taken from the text of the USSD reply.
                    Assert.Equal("09351234567", gsm.GetSimNumber());
                    Assert.Equal(OperatorEnum.Mtn_inrancel, gsm.GetOperatorName(CancellationToken.None));

                    var messages = gsm.ReadAllSms("09351234567", CancellationToken.None);
                    // The expected order is hello, world, other; this is neither file order nor
                    // timestamp order.
                    Assert.Equal(new[] { "hello", "world", "other" }, messages.Select(m => m.SMS_Text));
                    // The '-' between date and time is expected to become a space.
                    Assert.Equal("24/05/01 09:59:00", messages[0].Time_stamp);
                    Assert.All(messages, m => Assert.Equal("09351234567", m.GsmNumber));
                    // A second read finds nothing, because the first read is expected to delete
                    // what it returned.
                    Assert.Empty(gsm.ReadAllSms("09351234567", CancellationToken.None));
                }
                // With no device file, no device answers.
                Environment.SetEnvironmentVariable("SMS_BAN_DEVICE_FILE", null);
                // With the variable cleared before the control is created, the SIM number is an
                // empty string.
                Assert.Equal("", new GsmSmsBan(new AxMS_SMS_BAN()).GetSimNumber());
            }
            finally
            {
                Environment.SetEnvironmentVariable("SMS_BAN_DEVICE_FILE", null);
                File.Delete(file);
            }
        }

        [Fact]
        public void A_cancelled_read_deletes_no_message()
        {
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[]
            {
                "sms;1;+989121111111;24/05/01-10:00:00;7;1;1;hello",
                "sms;2;+989122222222;24/05/01-09:00:00;5;1;1;other",
            });
            Environment.SetEnvironmentVariable("SMS_BAN_DEVICE_FILE", file);
            try
            {
                using (var control = new AxMS_SMS_BAN())
                {
                    var gsm = new GsmSmsBan(control);
                    // An already-cancelled token returns no messages, and the next read still
                    // finds both, in file order.
                    Assert.Empty(gsm.ReadAllSms("09351234567", new CancellationToken(true)));
                    var messages = gsm.ReadAllSms("09351234567", CancellationToken.None);
                    Assert.Equal(new[] { "hello", "other" }, messages.Select(m => m.SMS_Text));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("SMS_BAN_DEVICE_FILE", null);
                File.Delete(file);
            }
        }
    }
}
