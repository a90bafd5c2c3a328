/*
 * Tests for the report filter windows. Each test builds a filter object, opens its window on it,
 * waits until the window's boxes show those values or are hidden, presses the report button and
 * then reads form.Filter. Box and Report hold the shared steps: Box finds one named control
 * anywhere in the form, and Report clicks a button and waits for the form to hide. Most tests make
 * a WindowContext for the form the current SynchronizationContext after Show and before waiting on
 * its boxes. The product test skips both the context and the wait, and the section box test hosts
 * its control in a plain Form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.DiscountCoupon.Coupon;
using AccountingUi.Evaluation;
using AccountingUi.Products.Product;
using AccountingUi.Report.Sorthaye_Mali.Rozname;
using AccountingUi.Report.UC.NewUserControls;
using AccountingUi.Sell_.Forms.Reservation;
using EntityCache.Filters;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.CouponDiscount;
using PacketParser.Filters.Hotel;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>
    /// The report filters opened by another window (inherited): each shows the boxes its filter carries, set to its
    /// values, and its report button hands the boxes' values back in the filter.
    /// </summary>
    public class ReportFilterTests
    {
        /// <summary>
        /// Find with true also searches nested controls. Single throws when no control, or more
        /// than one, has that name and type, so a renamed control fails the test here.
        /// </summary>
        private static T Box<T>(Form form, string name) where T : Control => form.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>
        /// The default button is btnReport; the product filter passes its own confirm button,
        /// btn_sabt.
        /// </summary>
        private static void Report(Form form, string button = "btnReport")
        {
            Box<FormCustom.UC.UcButtons>(form, button).PerformClick();
            // Filter is only read after the form is no longer visible, so the asserts never see a
            // half-filled filter.
            WaitFor(() => !form.Visible);
        }

        [Fact]
        public void The_coupon_filter_gives_back_the_usage_server_state_modes_generation_and_expiry_it_was_opened_with()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Each property is set so the asserts below can check that it comes back as given; the
            // mode list holds two entries in a fixed order.
            var filter = new CouponFilter
            {
                UsingStatus = EnCouponUsageType.NotUsed, ServerStatus = ServerStatusForClient.Sent,
                ModeList = new List<EnCouponMode> { EnCouponMode.Birthday, EnCouponMode.Gift }, AutoGenerate = false, IsExpired = true
            };
            using var form = new frmCouponFilter(cache.ContextGuid, filter, true);
            form.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            // The filter names no user, so the user box is hidden and gives none.
            var cashier = Box<UcCashierNew>(form, "ucCashierNew1");
            // The report click below must wait until both the hidden cashier box and the server
            // status box set to Sent show that the window has applied the filter to its boxes.
            WaitFor(() => !cashier.Visible && Box<UcServerStatusNew>(form, "ucServerStatusNew1").ServerStatus == ServerStatusForClient.Sent);
            Assert.True(Box<UcCouponMode>(form, "ucCouponMode1").Visible);

            Report(form);

            Assert.Equal(EnCouponUsageType.NotUsed, form.Filter.UsingStatus);
            Assert.Equal(ServerStatusForClient.Sent, form.Filter.ServerStatus);
            // ToArray lets Assert.Equal compare element by element, so Birthday must still come
            // before Gift.
            Assert.Equal(new[] { EnCouponMode.Birthday, EnCouponMode.Gift }, form.Filter.ModeList.ToArray());
            Assert.False(form.Filter.AutoGenerate);
            Assert.True(form.Filter.IsExpired);
            Assert.Null(form.Filter.CashierGuid);
        }

        [Fact]
        public void The_journal_filter_gives_one_kol_account_as_its_code_to_its_code_and_a_tafsil_range_as_it_was()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The kol range is one account, 10 to 10, and the tafsil range is 5 to 9. The moein
            // range is left out, which is why the moein box is expected to be hidden.
            using var form = new frmRoznameFilter(cache.ContextGuid, null,
                new RoznameFilter { KolCodeFrom = 10, KolCodeTo = 10, TafsilCodeFrom = 5, TafsilCodeTo = 9 }, true);
            form.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            var tafsil = Box<UcTafsilNew>(form, "ucTafsil");
            var moein = Box<UcMoeinNew>(form, "ucMoein");
            // Waiting for tafsil CodeTo to reach 9 shows the upper tafsil bound has been loaded
            // into its box before the report is run.
            WaitFor(() => tafsil.CodeTo == 9 && !moein.Visible);

            Report(form);

            // The single kol code 10 must come back as both bounds, 10 and 10, not as an open
            // range.
            Assert.Equal(10, form.Filter.KolCodeFrom);
            Assert.Equal(10, form.Filter.KolCodeTo);
            Assert.Equal(5, form.Filter.TafsilCodeFrom);
            Assert.Equal(9, form.Filter.TafsilCodeTo);
            // The moein box was not asked for: hidden, it gives no range.
            Assert.Equal(0, form.Filter.MoeinCodeTo);
        }

        [Fact]
        public void A_journal_filter_with_no_dates_and_a_cleared_upper_moein_code_gives_no_dates_and_a_range_from_the_start_code_upward()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Only a moein range, 1105 to 1200, is given: no dates and no tafsil range.
            using var form = new frmRoznameFilter(cache.ContextGuid, null, new RoznameFilter { MoeinCodeFrom = 1105, MoeinCodeTo = 1200 }, true);
            form.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            var moein = Box<UcMoeinNew>(form, "ucMoein");
            var tafsil = Box<UcTafsilNew>(form, "ucTafsil");
            WaitFor(() => moein.CodeTo == 1200 && !tafsil.Visible);

            // With no dates in the filter, the date box must be hidden, and the null dates
            // asserted below come from that.
            Assert.False(Box<UcDateNew>(form, "ucDateNew1").Visible);
            // Emptying the upper code's inner text box acts as a user who clears it after the
            // window has loaded 1200.
            moein.Controls.Find("txtCodeTo", true).Single().Text = "";
            Report(form);

            Assert.Null(form.Filter.DateFrom);
            Assert.Null(form.Filter.DateTo);
            Assert.Equal(1105, form.Filter.MoeinCodeFrom);
            // Only a lower limit is asserted. Any upper code of 1105 or more passes, so the test
            // does not fix what an emptied upper box becomes.
            Assert.True(form.Filter.MoeinCodeTo >= 1105);
        }

        [Fact]
        public void The_product_filter_confirmed_unchanged_gives_back_the_creation_date_it_was_opened_with()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The creation date is built from a Shamsi date string, so the window gets a Gregorian
            // DateTime.
            var created = PacketParser.Calendar.ShamsiToMiladi("1402/07/15");
            using var form = new frmProductFilter(cache.ContextGuid, new ProductCompactFilter { Status = true, CreationDate = created }, EnProductType.Product);
            form.Show();

            // The report runs straight after Show with no wait. The unchanged filter must come
            // back with exactly the same DateTime.
            Report(form, "btn_sabt");

            Assert.Equal(created, form.Filter.CreationDate);
        }

        [Fact]
        public void The_reservation_filter_gives_back_its_number_range_and_no_person_when_the_person_box_is_off()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The reservation filter gives only a number range, 3 to 7.
            using var form = new frmReservationFilter(cache.ContextGuid, new ReservationFilter { NumberFrom = 3, NumberTo = 7 }, true, null);
            form.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            var number = Box<UcNumberNew>(form, "ucNumberNew1");
            // The number box must be visible and show 7 before the report, so the range has
            // reached the box.
            WaitFor(() => number.Visible && number.NumberTo == 7);

            Report(form);

            Assert.Equal(3, form.Filter.NumberFrom);
            Assert.Equal(7, form.Filter.NumberTo);
            // No person was given, so the person box stays off and TafsilGuid must be null, not an
            // empty Guid.
            Assert.Null(form.Filter.TafsilGuid);
        }

        [Fact]
        public void The_evaluation_filter_gives_back_its_voucher_number_range_and_no_evaluation_number_when_that_box_is_off()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Only the voucher number range, 4 to 8, is set. The evaluation number box is expected
            // to stay hidden.
            using var form = new frmEvaluationFilter(cache.ContextGuid, null, new EvaluationFilter { SanadNoFrom = 4, SanadNoTo = 8 }, true);
            form.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            var sanadNo = Box<UcNumberNew>(form, "ucSanadNumber");
            WaitFor(() => sanadNo.Visible && sanadNo.NumberTo == 8 && !Box<UcNumberNew>(form, "ucNumber").Visible);

            Report(form);

            Assert.Equal(4, form.Filter.SanadNoFrom);
            Assert.Equal(8, form.Filter.SanadNoTo);
            // The hidden evaluation number box leaves Id2To at zero, the value it has when nothing
            // gives it one.
            Assert.Equal(0, form.Filter.Id2To);
        }

        [Fact]
        public void The_log_section_box_offers_the_welfare_sections_for_the_welfare_counter_and_the_documents_otherwise()
        {
            // A bare Form hosts the section box, because the test needs only a window for the
            // control and its combo.
            using var form = new Form();
            var box = new UcCashierSection();
            form.Controls.Add(box);
            form.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            var sections = box.Controls.Find("cmbSection", true).OfType<ComboBox>().Single();

            // Each InitAsync call gets a new Guid string and a section with its source. The same
            // box is first set up for accounting and then for the welfare counter.
            Run(box.InitAsync(Guid.NewGuid().ToString(), EnLog.Payment, ENSource.Accounting));
            WaitFor(() => box.Section == EnLog.Payment);
            Assert.Equal(EnLog.Pardakht, box.Section);
            // With the accounting source, the list must not offer the welfare send-to-bank
            // section.
            Assert.DoesNotContain(sections.Items.Cast<PacketParser.BusinessLayer.Models.LogSectionForDisplay>(), q => q.Section == EnLog.Refah_SendToBank);

            Run(box.InitAsync(Guid.NewGuid().ToString(), EnLog.Refah_SendToBank, ENSource.refahCounter));
            WaitFor(() => box.Section == EnLog.Refah_SendToBank);
            Assert.Equal(EnLog.Refah_SendToBank, box.Section);
            // After the second init with the welfare counter source, Pardakht must be gone too, so
            // the list from the first call does not remain in the combo.
            Assert.DoesNotContain(sections.Items.Cast<PacketParser.BusinessLayer.Models.LogSectionForDisplay>(), q => q.Section == EnLog.Pardakht);
        }
    }
}
