/*
 * Tests for the SMS client's outbox queueing and its phone-book windows. The outbox test registers
 * a recording fake as the SmsOutBox of a hub instance keyed by a fresh context string. It then has
 * the GSM sender save through that context and inspects what the fake captured. The phone-book
 * tests show a form or user control, press a button or load a contact, and check the window that
 * opens or the text that appears. A WinForms timer closes the window the button opens, and
 * MainWindowTests.Pump waits for that to happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClientHub.AccountingHubs;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PayamakDAL.Business;
using PayamakUi.Forms.FRMPhoneBook;
using Xunit;

namespace PayamakUi.Tests
{
    /// <summary>
    /// The fake outbox is reached only through the hub instance registered under each test's own
    /// context string.
    /// </summary>
    public class OutboxQueueTests
    {
        /// <summary>The SMS service's outbox as the hub gives it: it keeps what is queued.</summary>
        class OutBox : ISmsOutBoxSignalRClient
        {
            /// <summary>
            /// Every item SaveAsync is given, in call order; the assertions read both the order and
            /// the last entry.
            /// </summary>
            public readonly List<BaseSmsOutBox> Saved = new List<BaseSmsOutBox>();
            /// <summary>
            /// Records the item and returns a freshly constructed ReturnedSaveFuncInfo as the
            /// save's outcome.
            /// </summary>
            public Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsOutBox item, CancellationToken token = default)
            {
                Saved.Add(item);
                return Task.FromResult(new ReturnedSaveFuncInfo());
            }
            /// <summary>
            /// The other members throw NotSupportedException, so a save path that reached any of
            /// them would fail the test instead of getting made-up data.
            /// </summary>
            public Task<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>> NextMessageGsmAsync(string senderNumber, EnSmsSenderType _type) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfo> UpdateDeliveryStatusAsync(int deliverySt, long refrencedId, CancellationToken token) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>> GetAllAsync(CancellationToken token, DateTime date1, DateTime date2, bool st = true) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetAllScadulingDateShAsync() => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfoWithValue<int>> SelectAccountIdAsync(CancellationToken token) => throw new NotSupportedException();
            public string ContextGuid { get; set; }
            public bool IsDisposed => false;
            public ValueTask DisposeAsync() => default;
        }

        [Fact]
        public async Task A_message_to_one_number_is_queued_once_for_each_scheduled_date()
        {
            // A new GUID string keeps the instance this test registers apart from any other
            // test's.
            var context = Guid.NewGuid().ToString();
            var outBox = new OutBox();
            // After this, saves made under this context reach outBox.
            PayamakClientHubInstances.SetInstance(context, new PayamakClientHubInstances { SmsOutBox = outBox });
            // Two dates, so the first save must queue two rows, one per date, in this order.
            var dates = new List<DateTime> { new DateTime(2024, 3, 5), new DateTime(2024, 3, 6) };

            // This constructor takes one number and a list of scheduled dates. SaveExcelAsync
            // queues the message under the given context.
            await new PayamakUi.Classes.GSM.GSM("سلام", "09121234567", 1, dates).SaveExcelAsync(context);
            // The saved rows' SchadulingM values must equal the dates in the same order, for
            // example 5 then 6 March.
            Assert.Equal(dates, outBox.Saved.Select(s => s.SchadulingM));
            Assert.All(outBox.Saved, s => Assert.Equal("09121234567", s.Number));

            // A list of numbers built without the context is queued through the context its save is given.
            await new PayamakUi.Classes.GSM.GSM("سلام", new List<string> { "09122222222" }, 1).SaveAsync(context);
            // Only the last row is checked, because the two rows from the first save are still in
            // Saved.
            Assert.Equal("09122222222", outBox.Saved.Last().Number);
        }
    }

    public class PhoneBookEditTests
    {
        [Fact]
        public void With_no_group_yet_the_group_button_opens_the_group_window()
        {
            // The timer's handler counts each group window it closes, and the pump waits until
            // this is non-zero.
            var opened = 0;
            using (var frm = new FRMPhoneBook_AddList(""))
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // Runs on the UI thread. ToList snapshots the open forms first, because closing a
                // form while enumerating Application.OpenForms would change the collection.
                timer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.OfType<FRMPersonGroupMain>().ToList())
                    {
                        opened++;
                        f.Close();
                    }
                };
                // The timer is started before the click, so it is already ticking whenever the
                // group window appears.
                timer.Start();
                // Button.PerformClick does nothing unless the button can be selected, and that
                // needs the form to be shown.
                frm.Show();
                ((Button)frm.Controls.Find("BtnMore", true).Single()).PerformClick();
                // Pumps messages until at least one group window has been counted and closed.
                MainWindowTests.Pump(() => opened > 0);
            }
            // Exactly one window is expected, so a second opening would fail the test.
            Assert.Equal(1, opened);
        }

        [Fact]
        public async Task A_contact_s_third_phone_shows_in_its_own_box()
        {
            using (var uc = new PayamakUi.UC.UCPhoneBook.UCPhoneBook())
            {
                // Both a third and a seventh number are set, so the check shows that TXTNumber3
                // took Number3 and not the other value.
                await uc.LoadDataAsync(new PhoneBook { Number3 = "02133333333", Number7 = "02177777777" });
                Assert.Equal("02133333333", uc.Controls.Find("TXTNumber3", true).Single().Text);
            }
        }
    }
}
